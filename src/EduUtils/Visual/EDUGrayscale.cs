using UnityEngine;

namespace EduUtils.Visual
{
	// Grays the sprites of its object while present; removing it gives their colours back.
	public class EDUGrayscale : MonoBehaviour
	{
		SpriteRenderer[] _renderers;
		Color[] _colors;

		void Awake()
		{
			_renderers = GetComponentsInChildren<SpriteRenderer>(true);
			_colors = new Color[_renderers.Length];
			for (int i = 0; i < _renderers.Length; i++)
			{
				Color c = _colors[i] = _renderers[i].color;
				float gray = c.r * 0.299f + c.g * 0.587f + c.b * 0.114f;
				_renderers[i].color = new Color(gray, gray, gray, c.a);
			}
		}

		void OnDestroy()
		{
			// Fades made meanwhile keep their alpha.
			for (int i = 0; i < _renderers.Length; i++)
			{
				Color c = _colors[i];
				c.a = _renderers[i].color.a;
				_renderers[i].color = c;
			}
		}
	}
}
