/*
 * Wraps one level's grid and its two path checkers, _goodTarget and _badTarget. On Start each cell
 * gets a click handler and a random quarter-turn. Each click turns the cell a further 90 degrees
 * and re-checks both paths. The checkers' results, and the good checker's completion, are
 * forwarded as events to the game controller.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;

public class PipeLevel : MonoBehaviour
{
    public PipeGameLevel _goodTarget;
    public PipeGameLevel _badTarget;

    public PipeElementGrid _atachedGrid;

    public bool canClick = true;

    public event UnityAction<bool> OnPathCheck;
    public event UnityAction OnPipeClick;
    public event UnityAction OnLevelCompleteAction;
    #region MonoBehaviour
    void Start()
    {
        foreach (var g in _atachedGrid)
        {
            g.gameObject.AddComponent<PipeElementEvent>().MouseEvent += PipeClick;
            // The integer Range(0, 4) excludes 4, so each cell gets 0, 90, 180 or 270 degrees
            // added.
            g.transform.set2DRotation(g.transform.get2DRotation() + 90f * (UnityEngine.Random.Range(0, 4)));
        }

        _goodTarget.OnCheck += OnCheck;
        _badTarget.OnCheck += OnCheck;

        // Only the good checker's completion finishes the level.
        _goodTarget.OnComplete += OnLevelComplete;
    }



    #endregion

    #region Callbacks

    private void OnLevelComplete()
    {
        OnLevelCompleteAction?.Invoke();
    }

    private void OnCheck(bool goodPath)
    {
        OnPathCheck?.Invoke(goodPath);
    }

    private void PipeClick(PipeElement target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            // The rotation is applied before both checks, so they trace the pipe's new
            // orientation.
            target.transform.set2DRotation(target.transform.get2DRotation() + 90f);

            _goodTarget.CheckPath();
            _badTarget.CheckPath();

            OnPipeClick?.Invoke();
        }
    }

    #endregion
}
