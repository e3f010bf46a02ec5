/*
 * Static easing helpers that map a progress value, normally 0 to 1, to a point between start and
 * end, for vectors and floats.
 */
using UnityEngine;

public static class myTween
{
	public static Vector3 easeSpring(Vector3 start, Vector3 end, float value)
	{
		// Only easeSpring clamps its progress; the other helpers extrapolate beyond 0 to 1.
		value = Mathf.Clamp01 (value);
		// A damped sine wobble plus linear progress, scaled by (2 - v). At v = 0.5 it gives about
		// 1.05, past end, and at v = 1 it gives exactly 1.
		value = (Mathf.Sin (value * Mathf.PI * (0.4f + 1.5f * value * value * value)) * Mathf.Pow (1f - value, 2f) + value) * (1f + (1f * (1f - value)));
		return start + (end - start) * value;
	}
	
	public static float easeSpring(float start, float end, float value)
	{
		value = Mathf.Clamp01 (value);
		value = (Mathf.Sin (value * Mathf.PI * (0.4f + 1.5f * value * value * value)) * Mathf.Pow (1f - value, 2f) + value) * (1f + (1f * (1f - value)));
		return start + (end - start) * value;
	}
	
	public static Vector3 easeOutQuad(Vector3 start, Vector3 end, float value)
	{
		// Decelerates: at v = 0.5 it has covered -(0.5)(0.5 - 2) = 0.75 of the way.
		end -= start;
		return -end * value * (value - 2) + start;
	}

	public static Vector3 easePulse(Vector3 start, float magnitude, float value){
		// Offsets start by a multiple of itself, over two full sine cycles with amplitude falling
		// linearly, so it returns start at both v = 0 and v = 1.
		return start + magnitude * start * Mathf.Sin(4 * value * Mathf.PI) * (1 - value);
	}
	
	public static Vector3 easeInBack(Vector3 start, Vector3 end, float value)
	{
		// Moves back before going forward: at v = 0.5 the factor is 0.25 * (2.70158 * 0.5 -
		// 1.70158) ≈ -0.088, just behind start.
		float s = 1.70158f;
		end -= start;
		return end * value * value * ((s + 1) * value - s) + start;
	}
	
	public static float easeInBack(float start, float end, float value)
	{
		float s = 10.70158f;
		end -= start;
		return end * value * value * ((s + 1) * value - s) + start;
	}
	
	public static Vector3 easeOutBack(Vector3 start, Vector3 end, float value)
	{
		float s = 1.70158f;
		end -= start;
		// Shifting v by -1 makes the cubic term zero at v = 1, so the result overshoots end
		// shortly before settling on it.
		value = (value - 1);
		return end * (value * value * ((s + 1) * value + s) + 1) + start;
	}
	
	public static float easeOutBack(float start, float end, float value)
	{
		float s = 1.70158f;
		end -= start;
		value = (value - 1);
		return end * (value * value * ((s + 1) * value + s) + 1) + start;
	}
	
	public static Vector3 easeOutBounce(Vector3 start, Vector3 end, float value)
	{
		value /= 1f;
		end -= start;
		// Four parabolic arcs split at 1/2.75, 2/2.75 and 2.5/2.75. Each arc ends at end and dips
		// less each time: 0.75, 0.9375, then 0.984375.
		if (value < (1 / 2.75f)) {
			return end * (7.5625f * value * value) + start;
		} else if (value < (2 / 2.75f)) {
			value -= (1.5f / 2.75f);
			return end * (7.5625f * (value) * value + .75f) + start;
		} else if (value < (2.5f / 2.75f)) {
			value -= (2.25f / 2.75f);
			return end * (7.5625f * (value) * value + .9375f) + start;
		} else {
			value -= (2.625f / 2.75f);
			return end * (7.5625f * (value) * value + .984375f) + start;
		}
	}
	
	public static Vector3 easeInSine(Vector3 start, Vector3 end, float value)
	{
		end -= start;
		// Starts slowly, covering 1 - cos(v * π/2) of the distance.
		return -end * Mathf.Cos(value * (Mathf.PI/2)) + end + start;
	}
	
	public static Vector3 easeOutSine(Vector3 start, Vector3 end, float value)
	{
		end -= start;
		return end * Mathf.Sin(value * (Mathf.PI/2)) + start;
	}
}
