/// <summary>
/// How Formation builds: UpdateDancer (re)loads the dancer assets, SkipFormation keeps the formation and
/// offset, FromMenu marks a build chosen in the menu, RandomDance picks a random dance.
/// </summary>
[System.Flags]
public enum FormationFlag
{
	None = 0,
	UpdateDancer = 1 << 0,
	SkipFormation = 1 << 1,
	FromMenu = 1 << 2,
	RandomDance = 1 << 3,
}

/// <summary>Called after each formation is built.</summary>
public delegate void FormationCallbackReceiver();
