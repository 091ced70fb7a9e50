/*
 * Keeps sound and music volume in step with two sliders and PlayerPrefs, plays the scene's music,
 * handles Escape for the menus and pause, and fills the lap and track labels in menu scenes.
 * Volumes, window state, track and lap count are static, so they carry over between scenes. Awake
 * loads or seeds the volumes before Start starts the music at MusicVolume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Navigation : MonoBehaviour
{
    public static float SoundVolume = 0;
    public UISlider SoundSlider;
    public UISlider MusicSlider;

    public static float MusicVolume;

    public static int MenuLapCount;

    public static bool LaunchFirstScene;

    private AudioSource _src;

    private float _oldSrcSound;

    private UILabel _lapCountLabel;
    private UILabel _lapNameLabel;


    /// <summary>
    /// Static, so it survives scene loads; EscMenu uses it to decide what Escape does.
    /// </summary>
    public static WindowState State;
    public static RaceTrack Track;

    private static Dictionary<string, int> ik;

    public enum RaceTrack
    {
        OneLapTrack,
        FourLapsTrack
    }

    public enum WindowState
    {
        None,
        MainMenu,
        Options,
        Pause,
        Game,
        SelectTrack
    }

    void Awake()
    {
        _src = GetComponent<AudioSource>();
        // "FL" reads 0 until it is first written, so a first launch seeds both volumes at 0.5 and
        // sets the flag, while later launches restore the saved values.
        if (PlayerPrefs.GetInt("FL") < 1)
        {
            SoundSlider.value = MusicSlider.value = SoundVolume = MusicVolume = 0.5f;
            PlayerPrefs.SetFloat("Sound", SoundVolume);
            PlayerPrefs.SetFloat("Music",MusicVolume);
            PlayerPrefs.SetInt("FL", 1);
        }
        else
        {
            SoundVolume = PlayerPrefs.GetFloat("Sound");
            MusicVolume = PlayerPrefs.GetFloat("Music");

            SoundSlider.value = SoundVolume;
            MusicSlider.value = MusicVolume;
        }
        PlayerPrefs.Save();

        switch(Application.loadedLevelName)
        {
            case "Menu":
                LaunchFirstScene = true;
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                break;
            case "Menu 1":

                LaunchFirstScene = false;
                MenuLapCount = 3;
                Screen.sleepTimeout = SleepTimeout.NeverSleep;

                // When the track picker is flagged on return, the logo takes the panel's current
                // alpha and the panel flips. A panel alpha of 0 leaves the logo hidden and shows
                // the panel; an alpha of 1 does the reverse.
                if(State==WindowState.SelectTrack)
                {
                    var trackPanel = GameObject.Find("SelectTrackContainer").GetComponent<UIWidget>();
                    GameObject.Find("Logo").GetComponent<UITexture>().alpha = trackPanel.alpha;
                    trackPanel.alpha = Math.Abs(trackPanel.alpha) < 0.001f ? 1 : 0;
                }
                break;
        }
    }

    void Start()
    {
        _src.volume = MusicVolume;
        _src.Play();

        // Scenes that match this test have no lap labels, so the lookups are skipped. Update
        // repeats the same test before touching the labels, and the two tests must stay alike.
        if (Application.loadedLevelName.Contains("Level") || Application.loadedLevelName == "MainMenu") { return; }

        _lapCountLabel = GameObject.Find("LapsCountLabel").GetComponent<UILabel>();
        _lapNameLabel = GameObject.Find("TrackNameLabel").GetComponent<UILabel>();

     
        

    }
    void Update()
    {
        // The 0.001 tolerance avoids writing PlayerPrefs every frame; only the music volume is
        // pushed to the AudioSource here.
        if (Math.Abs(SoundVolume - SoundSlider.value)>0.001f)
        {
            SoundVolume = SoundSlider.value;
            PlayerPrefs.SetFloat("Sound", SoundVolume);
        }
        if (Math.Abs(MusicVolume - MusicSlider.value)>0.001f)
        {
            MusicVolume = MusicSlider.value;
            _src.volume = MusicVolume;
            PlayerPrefs.SetFloat("Music", MusicVolume);
        }
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            EscMenu();
        }
        if (Application.loadedLevelName.Contains("Level") || Application.loadedLevelName == "MainMenu") { return; }

        _lapCountLabel.text = "LAPS " + MenuLapCount;
        switch(Track)
        {
            case RaceTrack.FourLapsTrack:
                _lapNameLabel.text = "Track 2";
                break;
            case RaceTrack.OneLapTrack:
                _lapNameLabel.text = "Track 1";
                break;
        }
    }

    void EscMenu()
    {
        switch(State)
        {
            case WindowState.MainMenu:
                PlayerPrefs.Save();
                Application.Quit();
                break;
            case WindowState.Game:
            case WindowState.Pause:
                Pause();
                break;
            case WindowState.Options:
                // Inside a level, Options returns to the pause panel; elsewhere it returns to the
                // main menu.
                if(Application.loadedLevelName.Contains("Level"))
                {
                    GameObject.Find("OptionsContainer").GetComponent<UIWidget>().alpha = 0;
                    GameObject.Find("PauseContainer").GetComponent<UIWidget>().alpha = 1;
                    State = WindowState.Pause;
                }
                else
                {
                    GameObject.Find("OptionsBackground").GetComponent<UIWidget>().alpha = 0;
                    State = WindowState.MainMenu;
                }
                break;
        }
    }

    void Pause()
    {
        // Every value is read before IsPause flips. When paused, time resumes at scale 1, the
        // background hides and State becomes Game; otherwise time stops at 0 and State becomes
        // Pause.
        Time.timeScale = GameVars.Single.IsPause ? 1 : 0;
        var background = GameObject.Find("PauseBackground").GetComponent<UIPanel>();
        background.alpha = GameVars.Single.IsPause ? 0 : 1;
        GameVars.Single.IsPause = !GameVars.Single.IsPause;
        State = GameVars.Single.IsPause ? WindowState.Pause : WindowState.Game;
    }
}
