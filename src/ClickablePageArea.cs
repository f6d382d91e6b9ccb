/*
 * Turns a game object into an invisible clickable rectangle that carries a metadata string.
 * InitArea places the object at the rectangle's centre and gives it a sprite and a 2D collider of
 * the same size. Start attaches a mouse event source, and OnBookAreaClick re-raises its press,
 * over and exit events as this area's own events, passing the metadata. Hovering also shows a
 * translucent grey overlay. Setting CaptureEvents to false mutes all three events.
 */
using EduUtils.Events;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClickablePageArea : MonoBehaviour
{
    public bool CaptureEvents = true;

    [SerializeField] [ReadOnly]
    string _metadata;
    public string Metadata { get { return _metadata; } private set { _metadata = value;  } }

    public event Action<string> OnAreaClick;
    public event Action<string> OnAreaOver;
    public event Action OnAreaExit;

    SpriteRenderer _areaRenderer;

    private Vector4 _overlayColorVector = new Vector4(.25f, .25f, .25f, .25f);

    public void Start()
    {
        MouseEventSystem mes = gameObject.AddComponent<MouseEventSystem>();
        mes.MouseEvent += OnBookAreaClick;

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
    }

    public void InitArea(Rect rect, string metadata)
    {
        Metadata = metadata;

        transform.position = rect.center;

        string layerName = "layer5";
        // Sprite.Create defaults to 100 pixels per unit, so the pixel region is scaled by 100 to
        // make the sprite match rect in world units; a 2 by 1 rect uses a 200 by 100 texture
        // region.
        Sprite spr = Sprite.Create(Resources.Load<Texture2D>("Draw/rect"), new Rect(0, 0, rect.width * 100, rect.height * 100), new Vector2(.5f, .5f));

        _areaRenderer = gameObject.AddComponent<SpriteRenderer>();
        _areaRenderer.sprite = spr;
        _areaRenderer.sortingLayerName = layerName;
        _areaRenderer.color = Vector4.zero; // 100 % Transparent

        BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
        // The collider copies the renderer bounds, so the clickable shape matches the sprite even
        // though it is drawn fully transparent.
        collider.size = _areaRenderer.bounds.size;
    }

    private void OnBookAreaClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.PRESS && CaptureEvents)
        {
            OnAreaClick?.Invoke(Metadata);
        }

        if (type == MouseEventType.OVER && CaptureEvents)
        {
            OnAreaOver?.Invoke(Metadata);
            ShowOverlay(true);
        }
        else if (type == MouseEventType.EXIT && CaptureEvents)
        {
            OnAreaExit?.Invoke();
            ShowOverlay(false);
        }
    }

    public void ShowOverlay(bool show)
    {
        // Alpha .25 grey tints the area, and the zero vector makes it invisible again.
        _areaRenderer.color = show ? _overlayColorVector : Vector4.zero;
    }
}
