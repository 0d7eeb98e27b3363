/// <summary>
/// Every car model. Tsunami and R18 come first, so CarInfo's Random.Range(2, 17) draws any of the
/// other fifteen.
/// </summary>
public enum CarModel
{
	Tsunami,
	R18,
	Bullet,
	Blaze,
	Sunstorm,
	Vice,
	FordFiesta,
	Porsche911GT3,
	BMW328iE36,
	AstonMartinV12VantageGT3,
	DodgeViper,
	NissanSkyline,
	FordMustangGT,
	ChevroletChevelleSS,
	PlymouthCuda,
	AudiR10_1,
	AudiR10_2
}

/// <summary>
/// Old cars have their skin texture on the wheels as well; new cars do not.
/// </summary>
public enum CarSetupType
{
	Old,
	New
}
