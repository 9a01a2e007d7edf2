/// <summary>
/// Three aspect-ratio kinds; the levels' end button's SetupScale is given iPhone.
/// </summary>
public enum AspectRatioExtended {
	iPhone,
	iPad,
	NAN
}
