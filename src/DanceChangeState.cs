/// <summary>
/// The character's "Dance Change" in the catalogue (matched by name): NO keeps its dance, YES lets a shake
/// change the dance, YESplus also changes the formation.
/// </summary>
public enum DanceChangeState
{
	NO,
	YES,
	YESplus,
}

/// <summary>The animator's "condition" parameter: which state a dancer returns to when the music plays again.</summary>
public enum DanceCondition
{
	Dancing = 0,
	TakeBeat = 1,
	Tired = 2,
}

/// <summary>The dances, named as their asset bundles and the catalogue's "Dance Name".</summary>
public enum EnumDanceName
{
	d001_house01,
	d002_breakin01,
	d003_contemporary01,
	d004_contemporary02,
	d005_modernballet01,
	d006_classicballet01,
	d007_soul01,
	d008_ota01,
	d009_idol01,
	d010_awa01,
	d011_jazz01,
	d012_hiphop01,
}
