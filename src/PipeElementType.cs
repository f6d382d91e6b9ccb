// The piece a PipeElement shows: the value is the index of its child, in child order.
public enum PipeElementType
{
	STRAIGHT,
	CORNER
}
