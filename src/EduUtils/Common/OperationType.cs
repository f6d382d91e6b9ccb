namespace EduUtils.Common
{
	// The operator shown: the value is the index of the operator sequence's child.
	public enum OperationType
	{
		PLUS,
		MINUS
	}
}
