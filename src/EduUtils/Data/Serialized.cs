namespace EduUtils.Data
{
	// Imported with `using static`; holds nothing src/ uses.
	public static class Serialized
	{
	}
}
