/*
 * Smooths accelerometer tilt through a lazily created singleton. Raw or fake readings pass through
 * processFilter, which updates a moving average every few calls and low-pass blends toward it. The
 * fields counter, lastAvgValue and currValue carry the state between reads.
 */
using System.Collections;
using UnityEngine;

namespace Zendanor.Core
{
	public class AccelerometerController
	{
		/// <summary>
		/// Keeps at most noiseSampleDataSize recent samples and averages them. The constructor
		/// always adds one sample, so the queue is never empty when averaged.
		/// </summary>
		private sealed class Denoise
		{
			private Queue data;

			private int noiseSampleDataSize = 1;

			public Denoise(int _noiseSampleDataSize)
			{
				noiseSampleDataSize = _noiseSampleDataSize;
				data = new Queue(noiseSampleDataSize);
			}

			public void add(Vector3 value)
			{
				if (data.Count == noiseSampleDataSize)
				{
					data.Dequeue();
				}
				data.Enqueue(value);
			}

			public Vector3 getAvarage()
			{
				float count = 0f;
				Vector3 sum = Vector3.zero;
				foreach (Vector3 datum in data)
				{
					sum += datum;
					count += 1f;
				}
				return sum / count;
			}
		}

		private static AccelerometerController instance;

		private bool gyroEnabled = true;

		private float LowPassFilterFactor = 0.5f;

		private Denoise denoiser;

		private int noiseInputStep = 1;

		[HideInInspector]
		public int noiseSampleDataSize = 1;

		private float noiseThreshold = 0.06f;

		private Vector3 fakePosition = new Vector3(0f, 0f, 0f);

		private Vector3 lastAvgValue;

		private int counter;

		private Vector3 currValue = Vector3.zero;

		private bool isQuick;

		private Vector3 tempfakePosition = new Vector3(0f, 0f, 0f);

		private AccelerometerController()
		{
			denoiser = new Denoise(noiseSampleDataSize);
			currValue = Input.acceleration;
			denoiser.add(currValue);
			lastAvgValue = currValue;
		}

		public static AccelerometerController getInstance()
		{
			if (instance == null)
			{
				instance = new AccelerometerController();
			}
			return instance;
		}

		private void AttachGyro()
		{
			gyroEnabled = true;
		}

		public Vector3 readCurrentGyroPosition()
		{
			if (!gyroEnabled)
			{
				return new Vector3(0f, 0f, 0f);
			}
			Vector3 acceleration = Input.acceleration;
			currValue = processFilter(acceleration);
			return currValue;
		}

		public void updateFakeGyroPosition(Vector3 pos)
		{
			fakePosition = pos;
		}

		/// <summary>
		/// Jitters the stored fake position by up to ±1% of itself, and the change accumulates
		/// because the result is stored back. It does not update currValue, so its blend starts
		/// from the last real reading.
		/// </summary>
		public Vector3 readFakeGyroPosition()
		{
			fakePosition += fakePosition * Random.Range(-0.01f, 0.01f);
			tempfakePosition = processFilter(fakePosition);
			return tempfakePosition;
		}

		private Vector3 processFilter(Vector3 input)
		{
			// With noiseInputStep 1, the counter goes 1, then 2 (which resets it), so the average
			// is refreshed on every second call.
			if (++counter > noiseInputStep)
			{
				counter = 0;
				// Larger jumps push more copies of the input into the queue, so the average
				// follows them faster. For example, a squared distance of 0.12 with a threshold of
				// 0.06 adds 3 copies.
				int copies = Mathf.CeilToInt((lastAvgValue - input).sqrMagnitude / noiseThreshold) + 1;
				for (int i = 0; i < copies; i++)
				{
					denoiser.add(input);
				}
				lastAvgValue = denoiser.getAvarage();
			}
			if (isQuick)
			{
				if ((input - lastAvgValue).sqrMagnitude > noiseThreshold)
				{
					return Vector3.Lerp(currValue, input, LowPassFilterFactor);
				}
				return lastAvgValue;
			}
			// Blends halfway, at a factor of 0.5, from the previous output toward the average. For
			// example, a previous output of (0,0,0) and an average of (1,0,0) give (0.5,0,0).
			return Vector3.Lerp(currValue, lastAvgValue, LowPassFilterFactor);
		}

		private float clamp(float value, float min, float max)
		{
			float result = Mathf.Max(value, min);
			result = Mathf.Min(result, max);
			return result;
		}

		private void DetachGyro()
		{
			gyroEnabled = false;
		}
	}
}
