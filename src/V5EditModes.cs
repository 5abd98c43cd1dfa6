/// <summary>
/// Four edit modes numbered from zero: Enemies is the default, while None is three.
/// </summary>
public enum V5EditModes
{
	Enemies,
	Paths,
	Inspect,
	None,
}
