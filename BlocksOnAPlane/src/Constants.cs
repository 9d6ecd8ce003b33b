#region Using Statements

using System;

using Microsoft.Xna.Framework;

#endregion

namespace Blocks_On_A_Plane
{
    #region Block State Enum

    /// <summary>
    /// Enumeration for the state of a block's visibility
    /// </summary>
    public enum BlockState
    {
        Empty,
        Line,
        Full,
        Error,
        Perma,
        Crumble,
        CrumbleExplode,
        Magnet
    }

    #endregion

    #region Screen State Enum

    /// <summary>
    /// Enumeration for describing the various states that a screen may occupy
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden
    }

    #endregion

    #region Puzzle Manager Enum

    /// <summary>
    /// Various states the manager class may be in.
    /// </summary>
    public enum PuzzleManagerState
    {
        TransitionOn,
        TransitionOff,
        TransitionPuzzle,
        RestartPuzzle,
        ZoomPuzzle,
        PausePuzzle,
        Active,
        Completed
    }

    #endregion

    #region Puzzle Menu Screen Enum

    /// <summary>
    /// Various state the menu may be in.
    /// </summary>
    public enum PuzzleMenuScreenState
    {
        TransitionNext,
        Active,
        TransitionPrevious
    }

    #endregion

    #region MenuScreen Enums

    /// <summary>
    /// Provides different background positions based on current menu screen state
    /// </summary>
    public enum BackgroundTransition
    {
        TransitionOff,
        TransitionOn,
        None
    }

    #endregion

    #region Check Box Enum

    /// <summary>
    /// Enumeration to represent the state of the check box for fully solved puzzles
    /// </summary>
    public enum CheckBox
    {
        Locked,
        Empty,
        Checked
    }

    #endregion

    #region Timer State Enum

    /// <summary>
    /// Provides the different states a timer may occupy
    /// </summary>
    public enum TimerState
    {
        TimeUnder,
        ThreeSecondsLeft,
        TwoSecondsLeft,
        OneSecondLeft,
        TimeOver
    }

    #endregion

    #region Difficulty Enum

    /// <summary>
    /// Provides the possible level types based on difficulty
    /// </summary>
    public enum Difficulty
    {
        Apprentice,
        Artisan,
        Master,
        Bonus
    }

    #endregion

    #region Game State Enum

    /// <summary>
    /// Game state enumeration type
    /// </summary>
    public enum GameState
    {
        Start,
        Play,
        LevelSelect,
        End
    }

    #endregion

    #region Medal Enum

    /// <summary>
    /// Medals presented for completion strategy based goals
    /// </summary>
    public enum Medal
    {
        /// <summary>
        /// Order is from best to worst, with None last; the stats screen counts only Gold.
        /// </summary>
        Gold,
        Silver,
        Bronze,
        None
    }

    #endregion

    #region Unblockables Enum

    /// <summary>
    /// Provides the current state of the unblockable types
    /// </summary>
    public enum Unblockable
    {
        NightTime,
        SunriseSunset,
        WiseOwl,
        MadNinja,
        PodingtonBear,
        DelightfulDragon,
        ExcessiveScreenShake,
        UnusualFlyingObjects,
        /// <summary>
        /// Length is not a real entry; its value equals the number of entries before it and can be
        /// used to size arrays.
        /// </summary>
        Length
    }

    #endregion

    #region Awardment Enum

    /// <summary>
    /// Provides the different states that awardments may be in
    /// </summary>
    public enum Awardment
    {
        SmoothMoves,
        FingerFrenzy,
        TrainingWheelsOff,
        PixelBlocked,
        PixelApprentice,
        BlockArtisan,
        JustBlocksOnAPlane,
        PixelBlockedImmune,
        FindingGodsAlgorithm,
        ChasingTime,
        OverachievingGenius,
        SleightOfHand,
        /// <summary>
        /// Length is the count of awardments, not an awardment itself.
        /// </summary>
        Length
    }

    #endregion

    #region Background Music Enum

    /// <summary>
    /// Provides the background music tracks
    /// </summary>
    public enum BackgroundMusic
    {
        None,
        Title,
        Gameplay
    }

    #endregion

    #region Shot State

    /// <summary>
    /// Provides the state used to render a shot to the surface
    /// </summary>
    public enum ShotState
    {
        Create,
        Destroy,
        Slow
    }

    #endregion

    #region Collision State Enum

    /// <summary>
    /// A representation of peg direction being hit
    /// </summary>
    public enum CollisionState
    {
        None,
        Left,
        Right,
        Top,
        Bottom
    }

    #endregion

    #region Level Data Struct

    /// <summary>
    /// Represents data for a single level in the puzzle game
    /// </summary>
    public struct LevelData
    {
        /// <summary>
        /// Stored in ticks; the stats screen turns the sums back into a TimeSpan.
        /// </summary>
        public long TimeSpan;
        public int Stars;
        /// <summary>
        /// -1 means the level has not been completed; the stats screen skips such levels in its
        /// sums and treats the tier as incomplete.
        /// </summary>
        public int Moves;
        public Medal MoveMedal;
        public Medal TimeMedal;
    }

    #endregion

    #region Save Game Data Struct

    /// <summary>
    /// Provides data structure for user profile save file
    /// </summary>
    public struct SaveGameData
    {
        public float SFXVolume;
        public float MusicVolume;
        public ControllerType ControllerType;
        /// <summary>
        /// Medal and move totals only count when this array follows the tier ranges the stats
        /// screen uses: 60 levels each for Apprentice, Artisan and Master, then the Bonus levels.
        /// </summary>
        public int UnlockedLevels;
        /// <summary>
        /// Shown as-is on the stats screen as the Pixel Blocked! count.
        /// </summary>
        public int PixelBlocked;
        public LevelData[] LevelData;
        public bool[] Awardments;
        public CheckBox[] Unlockables;
    }

    #endregion

    #region Controller Type Enum

    /// <summary>
    /// Provides the possible sets of button assignment for gamepads
    /// </summary>
    public enum ControllerType
    {
        TypeA,
        TypeB
    }

    #endregion

    #region Text Popup Enum

    /// <summary>
    /// Provides the possible sets of state a text popup can occupy
    /// </summary>
    public enum TextPopupState
    {
        TransitionOn,
        Active,
        TransitionOff
    }

    #endregion

    #region Camera State Enum

    /// <summary>
    /// Provides the states a camera can occupy
    /// </summary>
    public enum CameraState
    {
        Static,
        FreeRoam
    }

    #endregion

    #region Direction Enum

    /// <summary>
    /// Provides the possible directions for grid orientation
    /// </summary>
    public enum Direction
    {
        North,
        East,
        South,
        West
    }

    #endregion
}
