// The role of a pipe tile: plain pipes are the default, END tiles may connect to the end station.
public enum PipeType
{
	NORMAL,
	END
}
