/// <summary>
/// Three scaling modes; the levels' end button's SetupScale is given ScaleToFit.
/// </summary>
public enum ScaleModeExtended {
	ScaleToFit,
	ScaleToFill,
	NAN
}
