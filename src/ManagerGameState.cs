/*
 * Applies game state changes one frame late. Callers write NextState, and Update consumes it once:
 * it sets Time.timeScale, notifies the active battle manager on game over, records the new current
 * state and resets the pending slot to GS_NONE. The chosen level type and difficulty also key a
 * store of activity map ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagerGameState : ToolSingleton<ManagerGameState>
{
    GameState _state;
    /// <summary>
    /// Unless NextState is written before the first Update, that frame records GS_Battle_Pre, which
    /// has no case in the switch.
    /// </summary>
    GameState _next_step = GameState.GS_Battle_Pre;

    private int _levelType;
    public int LevelType
    {
        get
        {
            return _levelType;
        }
        set
        {
            _levelType = value;
        }
    }

    private int _difficultType;
    public int DifficultType
    {
        get
        {
            return _difficultType;
        }
        set
        {
            _difficultType = value;
        }
    }

    //活动关卡进度
    Dictionary<int, string> _activityMaps;
    public string ActivityMapID
    {
        get
        {
            // The key packs both values as levelType*10 + difficultType, so type 3 with difficulty
            // 2 uses 32; keys stay distinct only while difficultType is 0 to 9. A missing entry
            // reads as an empty string.
            if (_activityMaps.ContainsKey(_levelType * 10 + _difficultType) == false)
                return string.Empty;
            return _activityMaps[_levelType * 10 + _difficultType];
        }
        set
        {
            if (_activityMaps.ContainsKey(_levelType * 10 + _difficultType) == false)
                _activityMaps.Add(_levelType * 10 + _difficultType, value);
            _activityMaps[_levelType * 10 + _difficultType] = value;
        }
    }

    //2倍速
    bool _speedUp;

    public override void Awake()
    {
        base.Awake();

        _activityMaps = new Dictionary<int, string>();
    }

    public GameState NextState
    {
        // Writing twice before the next Update keeps only the last value.
        set
        {
            _next_step = value;
        }
    }
    public GameState GetState
    {
        get
        {
            return _state;
        }
    }
    public bool SpeedUp
    {
        set
        {
            _speedUp = value;
        }
    }

    void Update()
    {
        if (_next_step != GameState.GS_NONE)
        {
            switch (_next_step)
            {
                case GameState.GS_Game_Play:
                    if (_speedUp)
                    {
                        // Speed-up takes effect only on the play and game-over transitions; pause
                        // sets the scale to 0.
                        Time.timeScale = 2;
                    }
                    else
                    {
                        Time.timeScale = 1;
                    }
                    // Starting play in an activity clears its stored map id.
                    if (ManagerActivity.Instance)
                    {
                        _activityMaps[_levelType * 10 + _difficultType] = string.Empty;
                    }
                    break;
                case GameState.GS_Game_Over:
                    if (_speedUp)
                    {
                        Time.timeScale = 2;
                    }
                    else
                    {
                        Time.timeScale = 1;
                    }

                    // The battlefield manager is preferred when both instances exist.
                    if (ManagerBattlefield.Instance)
                    {
                        ManagerBattlefield.Instance.GameOver();
                    }
                    else if (ManagerActivity.Instance)
                    {
                        ManagerActivity.Instance.GameOver();
                    }
                    break;
                case GameState.GS_Game_Pause:
                    Time.timeScale = 0;
                    break;
            }
            _state = _next_step;
            _next_step = GameState.GS_NONE;
        }
    }
}
