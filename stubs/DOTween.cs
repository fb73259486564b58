// Stand-in for DOTween (DG.Tweening), which no registry serves: a small working replacement with the tweens that the
// game calls. Each runs over its duration as the host steps frames and ends exactly on its end value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public enum Ease { OutQuad, OutBack }

	public class Tween {
		internal object target;
		internal float duration, elapsed;
		internal Action<float> apply;
		Ease ease;

		public Tween SetEase(Ease ease) {
			this.ease = ease;
			return this;
		}

		internal bool Advance(float deltaTime) {
			elapsed += deltaTime;
			float u = Math.Min(1, elapsed / duration) - 1;
			apply(ease == Ease.OutBack ? 1 + 2.70158f * u * u * u + 1.70158f * u * u : 1 - u * u);
			return u == 0;
		}
	}

	public static class DOTween {
		static List<Tween> tweens = new List<Tween>();

		public static bool IsTweening(object target) {
			return tweens.Exists(tween => tween.target == target);
		}

		internal static Tween To(object target, float duration, Action<float> apply) {
			Tween tween = new Tween { target = target, duration = duration, apply = apply };
			tweens.Add(tween);
			return tween;
		}

		internal static void Step(float deltaTime) {
			foreach (Tween tween in tweens.ToArray()) {
				if (tween.Advance(deltaTime)) {
					tweens.Remove(tween);
				}
			}
		}
	}

	public static class ShortcutExtensions {
		public static Tween DOMove(this Transform transform, Vector3 endValue, float duration) {
			Vector3 start = transform.position;
			return DOTween.To(transform, duration, t => transform.position = Vector3.LerpUnclamped(start, endValue, t));
		}

		public static Tween DOMoveX(this Transform transform, float endValue, float duration) {
			Vector3 end = transform.position;
			end.x = endValue;
			return transform.DOMove(end, duration);
		}

		public static Tween DOLocalMoveX(this Transform transform, float endValue, float duration) {
			Vector3 start = transform.localPosition, end = start;
			end.x = endValue;
			return DOTween.To(transform, duration, t => transform.localPosition = Vector3.LerpUnclamped(start, end, t));
		}

		/// <summary>
		/// Swings the scale by punch, vibrato times back and forth, dying out to the scale it started from; elasticity
		/// scales the swings below it.
		/// </summary>
		public static Tween DOPunchScale(this Transform transform, Vector3 punch, float duration, int vibrato, float elasticity = 1) {
			Vector3 start = transform.localScale;
			return DOTween.To(transform, duration, t => {
				float swing = MathF.Sin(t * MathF.PI * vibrato) * (1 - t);
				transform.localScale = start + punch * (swing < 0 ? swing * elasticity : swing);
			});
		}

		public static Tween DOText(this Text text, string endValue, float duration) {
			return DOTween.To(text, duration, t => text.text = endValue.Substring(0, (int)MathF.Round(endValue.Length * t)));
		}

		public static Tween DOColor(this Graphic graphic, Color endValue, float duration) {
			Color start = graphic.color;
			return DOTween.To(graphic, duration, t => graphic.color = Color.Lerp(start, endValue, t));
		}

		public static Tween DOGradientColor(this Image image, Gradient gradient, float duration) {
			return DOTween.To(image, duration, t => image.color = gradient.Evaluate(t));
		}
	}
}
