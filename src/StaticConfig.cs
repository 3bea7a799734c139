/*
 * Collects compile-time constants shared across the game: tag and layer names, gameplay limits and
 * costs, the starting plane and level, score bonuses, external links, and leaderboard and ad
 * settings. Being const, each value is copied into the code that reads it, so a change takes
 * effect only after that code is recompiled.
 */
using UnityEngine;

public class StaticConfig{
	public const string LEVEL_DATA_TAG = "LevelData";
	public const string BUILDING_COLLIDER_LAYER = "BuildingCollider";
	public const string ROUND_COLLIDER_LAYER = "RoundCollider";
	public const string ENEMY_OBSTACLE_LAYER = "Obstacle";
	public const string ENEMY_LAYER = "Enemy";
	/// <summary>
	/// Tags and layers are separate Unity name lists, so the same text appears here once for each.
	/// </summary>
	public const string ENEMY_TAG = "Enemy";
	public const string PLAYER_TAG = "Player";
	public const string PLAYER_LAYER = "Player";
	public const string BULLET_TAG = "Bullet";
	public const string INGAME_GUI_OBJECT = "Canvas";


	public const int MAXIMUM_NORMAL_ENEMIES = 5;
	public const int PLANE_COST = 20000;

	public const string INIT_PLANE_ID = "Plane_0";

	public const int INIT_LEVEL_ID = 1;

	public const float SCORE_TIME_BONUS = 10;
	public const float SCORE_KILLED_BONUS = 300;

	public const string FACEBOOK_URL = "https://www.facebook.com/pages/Example-Studio/0000000000000000";

	public const string TWITTER_URL = "https://twitter.com/ExampleStudio";
	public const string STORE_URL = "market://search?q=pub:Example+studio";
	public const string APP_URL = "market://details?id=com.examplestudio.pacificwar";

    public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
    public const string LEADERBOARD_NAME = "leaderboard_high_scores";

    public const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
    public const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public const int PLAY_COUNT_TO_SHOW_ADS = 5;
}
