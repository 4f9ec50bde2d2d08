/*
 * Shows one of four saved highscore lists, with a tab button for each. Tab clicks arrive as string
 * ids through MainButton.onActivate, listened to only while the screen is enabled; each click
 * fills the header and list and moves the highlight from the previous tab. The chosen tab lives in
 * lastType, starting at MaxScore, and survives disabling, so reopening shows the last list viewed.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class MenuHighscoreScreen : MonoBehaviour {

	public TextMesh currentHighscoreHeader;
	public TextMesh currentHighscoreText;
	public MainButton btnKills;
	public MainButton btnTime;
	public MainButton btnStreak;
	public MainButton btnScore;

	public enum HighScoreType {
		MaxKills,
		MaxTime,
		MaxStreak,
		MaxScore
	}

	private PlayerStateManager psManager;
	private HighScoreType lastType = HighScoreType.MaxScore;

	private void Awake(){
		psManager = SbManagerProvider.Get<PlayerStateManager>();
		// Awake runs once per object, so after this first fill the list text is rebuilt only on
		// tab clicks.
		ShowHighscore(lastType);
	}

	private void OnEnable(){
		MainButton.onActivate += OnBtnClick;
	}

	private void OnDisable(){
		MainButton.onActivate -= OnBtnClick;
	}

	private void OnBtnClick (string buttonId){

		switch (buttonId){
			case "showHighscoreKills":
				ShowHighscore(HighScoreType.MaxKills);
				break;

			case "showHighscoreTime":
				ShowHighscore(HighScoreType.MaxTime);
				break;

			case "showHighscoreStreak":
				ShowHighscore(HighScoreType.MaxStreak);
				break;

			case "showHighscoreScore":
				ShowHighscore(HighScoreType.MaxScore);
				break;
		}
	}

	private void ShowHighscore(HighScoreType type){
		currentHighscoreHeader.text = GetHeaderForType(type);
		currentHighscoreText.text = GetTextForType(type);

		// The old tab is unhighlighted only on a change; the chosen tab is highlighted either way,
		// which also sets the starting tab from Awake.
		if (lastType != type){
			HighlightButton(lastType, false);
			lastType = type;
		}

		HighlightButton(lastType, true);
	}

	private string GetHeaderForType(HighScoreType type){
		switch (type){
			case HighScoreType.MaxKills:
				return Localizer.Get("HIGHSCORE_HEADER_KILLS", true);
			case HighScoreType.MaxTime:
				return Localizer.Get("HIGHSCORE_HEADER_TIME", true);		
			case HighScoreType.MaxStreak:
				return Localizer.Get("HIGHSCORE_HEADER_STREAK", true);
			case HighScoreType.MaxScore:
				return Localizer.Get("HIGHSCORE_HEADER_SCORE", true);
			default:
				return string.Empty;				
		}
	}

	private string GetTextForType(HighScoreType type){
		List<HighScoreEntry> highscores = GetHighscoreEntriesForType(type);

		if (highscores == null) {
			return string.Empty;
		}

		StringBuilder builder = new StringBuilder();

		// One value per line with thousands separators; for example 12345 becomes 12,345 under an
		// en-US culture.
		for (int i = 0; i < highscores.Count; i++){			
			builder.Append(highscores[i].value.ToString("N0"));
			builder.Append("\n");			
		}

		return builder.ToString();
	}

	private List<HighScoreEntry> GetHighscoreEntriesForType(HighScoreType type){
		switch (type){
			case HighScoreType.MaxKills:
				return psManager.GetEnemyHighscore();

			case HighScoreType.MaxTime:
				return psManager.GetTimeHighscore();

			case HighScoreType.MaxStreak:
				return psManager.GetStreakHighscore();

			case HighScoreType.MaxScore:
				return psManager.GetScoreHighscore();

			default:
				return null;
		}
	}

	private void HighlightButton(HighScoreType type, bool doHighlight){
		MainButton button = GetButtonForType(type);
		// The highlighted tab is disabled so the active list can't be chosen again; unhighlighting
		// enables it.
		button.SetEnabled(!doHighlight);

		if (doHighlight){
			button.Highlight();

		}else{
			button.UnHighlight();
		}
	}

	private MainButton GetButtonForType(HighScoreType type){
		switch (type){

			case HighScoreType.MaxKills:
				return btnKills;
			
			case HighScoreType.MaxTime:
				return btnTime;
			
			case HighScoreType.MaxStreak:
				return btnStreak;
			
			case HighScoreType.MaxScore:
			// Unknown types fall back to the score tab, so HighlightButton always gets a button.
			default:
				return btnScore;
		}
	}
}
