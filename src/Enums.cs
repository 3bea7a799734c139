public enum GameState { None, Playing, GameOver }

public enum GUIState { MainMenu, Shop, LevelSelection, Settings, Loading }

public enum ClickType { MainMenu, GoShop, StartGame, Pause, Resume, SelectItem, LevelSelection, OpenLeaderboard, Settings, MoreGamesFromUs, Facebook, Twitter, Exit, RateUs, NativeShare }

public enum SoundEffects { StartGame, BuySuccess, ErrorMessage, GUITapSoundEffect }

public enum MusicState { InGame }

public enum MissileType { Seeker }

public enum PlaneAIState { None, Evasion, Pursuit, BackToSafePoint }

// Down has no case in RotateObject, so an object set to it does not spin.
public enum RotateDirection { Left, Right, Up, Down }
