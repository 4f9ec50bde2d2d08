/// <summary>
/// Two-value role marker: Master or Pupil.
/// </summary>
public enum MasterPupilType
{
	Master,
	Pupil
}
