/*
 * Holds the scene references a battle screen needs (team buttons, turn texts, power-up buttons,
 * game-over panels, sounds and prefabs), set in the Unity inspector and read by other game code.
 * Its only logic runs once at Start, hiding one team button and gating the speed-up button on the
 * saved commander level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour 
{
	/// <summary>
	/// Serializable so each Team's fields can be set in the inspector through playerTeam and
	/// enemyTeam.
	/// </summary>
	[System.Serializable]
	public class Team
	{
		public Button AIButton;
		public GameObject teamTitleParticles;
	}

	[Header("Config")]
	public Team playerTeam;
	public Team enemyTeam;
	[HideInInspector]
	public Team[] teams;
	public UIButtonClick speedUpButton;

	[Header("State Change Team")]
	public Text turnText;
	public Transform turnTextBG;
	public Text playerTurnText;
	public Text AITurnText;

	[Header("State Select Troop")]
	public PowerUpButton[] powerUpButtons;
	public GameObject endTurnParticles;

	[Header("State Game Over")]
	public GameObject winUI;
	public GameObject loseUI;
	public GameObject[] starsOn;
	public ParticleSystem[] starsOnParticles;
	public RewardDrawer[] rewardDrawers;
	public Button[] hideButtons;
	public GameObject defeatContinuePivot;
	public GameObject winReplayPivot;
	public GameObject[] hideStuff;
	public AudioClip medalFx;
	public AudioClip rewardExplossionFx;

	[Header("Audio")]
	public AudioClip music;
	public AudioClip allySelectFX;
	public AudioClip enemySelectFX;
	public SoundManager.SoundSet explosionFX;

	[Header("Other")]
	public GameObject selectorPrefab;
	public GameObject lifeBarPrefab;
	public WarriorInfo warriorInfo;
	public GameObject lineRendererPrefab;
	public GameObject antennaPrefab;
	public GameObject particlesShoot;
	public GameObject particlesHit;
	public GameObject particlesDestroy;
	public Transform thumbnailsPivot;
	public GameObject thumbnailPrefab;
	public GameObject warriorSelector;
	public DamageFeedback damageFeedback;
	public Text enemiesText;
	public Text roundText;

	private void Start()
	{
		enemyTeam.AIButton.gameObject.SetActive(false);

		// The check is inclusive: commander level 2 hides the button, level 3 or higher shows it.
		speedUpButton.gameObject.SetActive(WarRobotsBlackboard.Instance.savegame.CommanderLvl >= 3);
	}
}
