// Stand-in for Unity's engine API: AudioSource and AudioClip (play time is tracked, nothing is heard).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool bPlaying, bPaused;
		float fTime, fOneShotLeft = -1f;
		int nAwakeOf;

		// The first call on this source (or on a clone of it) is its awakening: playOnAwake starts the clip then.
		void CheckAwake()
		{
			if (nAwakeOf == GetInstanceID()) return;
			nAwakeOf = GetInstanceID();
			bPlaying = bPaused = false;
			fOneShotLeft = -1f;
			if (playOnAwake && clip != null) Play();
		}

		public bool isPlaying { get { CheckAwake(); return !bPaused && (bPlaying || fOneShotLeft >= 0f); } }

		public void Play()
		{
			CheckAwake();
			if (!bPaused) fTime = 0f;
			bPaused = false;
			bPlaying = clip != null;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			CheckAwake();
			fOneShotLeft = System.Math.Max(fOneShotLeft, oneShot.length);
		}

		public void Pause() { CheckAwake(); bPaused = true; }

		public void Stop()
		{
			CheckAwake();
			bPlaying = bPaused = false;
			fTime = 0f;
			fOneShotLeft = -1f;
		}

		internal void Step(float dt)
		{
			CheckAwake();
			if (bPaused) return;
			if (fOneShotLeft >= 0f && (fOneShotLeft -= dt) <= 0f) fOneShotLeft = -1f;
			if (!bPlaying) return;
			fTime += dt;
			if (clip == null || !loop && fTime >= clip.length) { bPlaying = false; fTime = 0f; }
			else if (loop && clip.length > 0f) fTime %= clip.length;
		}
	}
}
