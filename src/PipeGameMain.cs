/*
 * Drives the pipe game across its levels. It instantiates the current level, then listens to its
 * path checks, clicks and completion. A good path closes input and plays the reward, while a bad
 * path costs a life and calls die(0) at zero. When a level completes, the city brightens and stars
 * play. When the stars end, the game fades to the next level, or calls die(1) after the last one.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Common;
using EduUtils.Sound;

using EduUtils.Visual.FadeScreen;


public class PipeGameMain : MainGameScript
{
	public ParticleSystemCleaner _starsEffect;
	
	public SpriteRenderer _city;
	public Sprite _defaultCitySprite;
	public Sprite _brightCitySprite;
	
	public LifeHUD _lifeHud;
	
	public AudioClip _clickFXClip;
	public AudioClip _goodFXClip;
	public AudioClip _badFXClip;

    public PipeLevel[] _pipeLevels;
    private PipeLevel _pipeLevel;

    public int _currentLevelIndex;

    /// <summary>
    /// The main input gate. It is cleared on a good path or a loss, and set again only when the
    /// fade screen turns invisible.
    /// </summary>
    private bool canClick = true;

    private SoundClip _goodFXSoundclip;
	private SoundClip _badFXSoundclip;
	private SoundClip _clickFXSoundclip;

	private FadeScreen _fsScreen;
	
	#region MonoBehaviour

	void Start ()
	{
		SoundManager.reset();
		_goodFXSoundclip = SoundManager.getInstance().addSound(_goodFXClip, "SFX");
		_badFXSoundclip = SoundManager.getInstance().addSound(_badFXClip, "SFX");
		_clickFXSoundclip = SoundManager.getInstance().addSound(_clickFXClip, "SFX");
		
		_fsScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		_fsScreen.FadeEvent += OnFade;
		ShowLevel();
	}

	#endregion

	#region Callbacks

	private void OnFade(FadeScreen target, FadeState state)
	{
		if(state == FadeState.INVISIBLE)
		{
			canClick = true;
		}

		// The level is swapped while the screen is fully covered, so the old level is removed and
		// the new one appears out of sight.
		if (state == FadeState.VISIBLE)
		{
			ShowLevel();
		}
	}

	#endregion

	#region Functions
	private void ShowLevel()
    {
        // The first call has no previous level to destroy.
        if (_pipeLevel != null)
        {
            Destroy(_pipeLevel.gameObject);
        }

        _city.sprite = _defaultCitySprite;

        // Each level is instantiated from its prefab, so it starts fresh, including the random
        // rotations.
        _pipeLevel = Instantiate(_pipeLevels[_currentLevelIndex]);
        _pipeLevel.gameObject.SetActive(true);
        _pipeLevel.OnPathCheck += OnPathCheck;
        _pipeLevel.OnPipeClick += OnPipeClick;
        _pipeLevel.OnLevelCompleteAction += LevelComplete;
	}

    private void LevelComplete()
    {
        _goodFXSoundclip.Play();
        Debug.Log("Good!");
        _city.sprite = _brightCitySprite;
        var effect = Instantiate(_starsEffect, Vector3.zero, transform.rotation);
        effect.ParticleSystemDone += EffectDone;
    }

    private void OnPipeClick()
    {
        SoundManager.getInstance().CleanUp();
        _clickFXSoundclip.Play();
    }

    private void OnPathCheck(bool goodPath)
    {
	    // Checks that arrive after the outcome is decided, or during a fade, are ignored so they
	    // can't cost or award twice.
	    if (!canClick)
	    {
		    return;
	    }
		
	    SoundManager.getInstance().CleanUp();
        if (goodPath)
        {
	        canClick = false;
            _pipeLevel.canClick = false;
            _goodFXSoundclip.Play();
            Debug.Log("Good!");
            Instantiate(_starsEffect, Vector3.zero, transform.rotation);
        }
        else
        {
            if (_lifeHud.decreaseLifes() <= 0)
            {
	            _pipeLevel.canClick = false;
                canClick = false;
                die(0);
            }

            Debug.Log("Bad1");
            _badFXSoundclip.Play();
        }
    }

    private void EffectDone(ParticleSystemEvent target)
    {
	    // For example, with 3 levels, finishing index 2 moves the index to 3, which ends the game.
	    _currentLevelIndex++;

	    if (_currentLevelIndex >= _pipeLevels.Length)
	    {
		    Debug.Log("END GAME GOOD!");
		    die(1);
		    return;
	    }

	    // Reaching VISIBLE during this fade makes OnFade call ShowLevel.
	    _fsScreen.FadeInOut(0.7f, 0.5f);
    }
    #endregion
}
