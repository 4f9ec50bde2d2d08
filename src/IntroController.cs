/*
 * Sets up the intro scene with the master and pupil pictures and colors from MasterPupilManager,
 * plus four dialogue lines picked at random from numbered localization keys. One title variant
 * index is drawn and shared by the pupil and master titles, each with an M or F suffix for that
 * character's gender. Each title is registered as a Localizer replacement before the lines that
 * use it are fetched, so the call order matters.
 */
using UnityEngine;

public class IntroController : MonoBehaviour
{
	public MeshRenderer masterImage;

	public MeshRenderer pupilImage;

	public TextMesh masterTextLine1;

	public TextMesh masterTextLine2;

	public TextMesh pupilTextLine1;

	public TextMesh pupilTextLine2;

	public int numOfTitleVariants = 6;

	public int numOfMasterTextLine1Variants = 6;

	public int numOfMasterTextLine2Variants = 8;

	public int numOfPupilTextLine1Variants = 7;

	public int numOfPupilTextLine2Variants = 9;

	private void Start()
	{
		MasterPupilManager masterPupilManager = MasterPupilManager.Get();
		masterImage.material = masterPupilManager.GetMasterMaterial();
		masterImage.material.color = masterPupilManager.GetMasterColor();
		pupilImage.material = masterPupilManager.GetPupilMaterial();
		pupilImage.material.color = masterPupilManager.GetPupilColor();
		int randomTextIndex = GetRandomTextIndex(numOfTitleVariants);
		// For example, index 3 for a male player gives the key INTRO_PUPIL_TITLE_VAR3M.
		string playerGenderSuffix = GenderManager.Get().GetPlayerGender() == GenderManager.Gender.Male ? "M" : "F";
		string title = Localizer.Get("INTRO_PUPIL_TITLE_VAR" + randomTextIndex + playerGenderSuffix, true);
		Localizer.SetReplacement("pupil-text", title);
		masterTextLine1.text = Localizer.Get("INTRO_MASTER_GAME_LINE1_VAR" + GetRandomTextIndex(numOfMasterTextLine1Variants), true);
		Localizer.SetReplacement("pupil-title", title);
		masterTextLine2.text = Localizer.Get("INTRO_MASTER_GAME_LINE2_VAR" + GetRandomTextIndex(numOfMasterTextLine2Variants), true);
		string mentorGenderSuffix = GenderManager.Get().GetMentorGender() == GenderManager.Gender.Male ? "M" : "F";
		title = Localizer.Get("INTRO_MASTER_TITLE_VAR" + randomTextIndex + mentorGenderSuffix, true);
		Localizer.SetReplacement("master-title", title);
		pupilTextLine1.text = Localizer.Get("INTRO_PUPIL_GAME_LINE1_VAR" + GetRandomTextIndex(numOfPupilTextLine1Variants), true);
		Localizer.SetReplacement("master-title", title);
		pupilTextLine2.text = Localizer.Get("INTRO_PUPIL_GAME_LINE2_VAR" + GetRandomTextIndex(numOfPupilTextLine2Variants), true);
	}

	private int GetRandomTextIndex(int maxLines)
	{
		// Range with int arguments excludes the upper bound, so maxLines 6 gives 1 to 6.
		return UnityEngine.Random.Range(1, maxLines + 1);
	}
}
