/*
 * Makes a spinning, clickable asteroid. Start hooks a MouseEventSystem so a first press raises
 * OnAsteroidClickEvent, then shows a random child of the ObjectSequence and spins it one full turn
 * every 50 seconds, looping forever, in a random direction. OnDestroy kills that child's tweens.
 * For a target asteroid, Update stretches the line sprite once so it reaches the ship, using
 * _selectedAsTarget and _ship, which the spawner sets right after instantiating.
 */
using UnityEngine;
using EduUtils.Visual;
using UnityEngine.Events;
using EduUtils.Events;
using DG.Tweening;

public class Asteroid : MonoBehaviour
{
    public event UnityAction<Asteroid> OnAsteroidClickEvent;
    public bool _selectedAsTarget = false;
    public bool _clicked = false;
    public SpriteRenderer _line;
    public Transform _ship;

    public ObjectSequence _objectSequence;

    private bool _lineUpdated = false;

    void Start()
    {
        // MouseEventSystem is created for this object
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnAsteroidClick;
        _objectSequence = GetComponent<ObjectSequence>();
        _objectSequence.setRandomCurrentChildIndex();

        _objectSequence.CurrentChild.transform.DORotate(new Vector3(0, 0, Random.value >= 0.5f ? -360 : 360), 50, RotateMode.FastBeyond360).SetLoops(-1);


    }

    private void OnDestroy()
    {
        GetComponent<ObjectSequence>().CurrentChild.transform.DOKill();
    }



    private void OnAsteroidClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.FIRST_DOWN)
        {
            OnAsteroidClickEvent?.Invoke(this);
        }
    }

    void Update()
    {
        // Runs only once because _lineUpdated latches. The sprite's width becomes the distance
        // from the line to the ship, so a ship 4.2 units away gives size.x 4.2.
        if (_selectedAsTarget && _line != null && _ship != null && !_lineUpdated)
        {
            _lineUpdated = true;
            float distToShip = Vector3.Distance(_line.transform.position, _ship.transform.position);
            Vector3 v = _line.size;
            v.x = distToShip;
            _line.size = v;
        }
    }
}
