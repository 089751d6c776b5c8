/// <summary>
/// Easing curves that map a progress value from 0 to 1 onto start..end. easeOutBack overshoots end
/// and then settles, easeInBack first dips below start, and easeOutBounceStyle1 reaches end and
/// rebounds in shrinking arcs. For example, easeOutBack(0, 10, 0.5) gives about 10.88.
/// </summary>
public class Tween {

	public static float easeOutBack (float start, float end, float value) {
		float s = 1.70158f;
		end -= start;
		value = value - 1;
		return end * (value * value * ((s + 1) * value + s) + 1) + start;
	}

	public static float easeInBack (float start, float end, float value) {
		float s = 1.70158f;
		end -= start;
		return end * value * value * ((s + 1) * value - s) + start;
	}

	public static float easeOutBounceStyle1 (float start, float end, float value) {
		end -= start;
		if (value < 1 / 2.75f) {
			return end * (7.5625f * value * value) + start;
		} else if (value < 2 / 2.75f) {
			value -= 1.5f / 2.75f;
			return end * (7.5625f * value * value + 0.75f) + start;
		} else if (value < 2.5f / 2.75f) {
			value -= 2.25f / 2.75f;
			return end * (7.5625f * value * value + 0.9375f) + start;
		}
		value -= 2.625f / 2.75f;
		return end * (7.5625f * value * value + 0.984375f) + start;
	}
}
