// Stand-in for the Unity engine's rendering, animation, sound and particles (UnityEngine), plain:
// nothing is drawn or heard; each member keeps the state that the scripts read back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		/// <summary>
		/// These are fixed here. Unity's nearClipPlane and farClipPlane start at these values but
		/// can be set for each camera.
		/// </summary>
		const float Near = 0.3f, Far = 1000f;

		// The enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Components<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		float HalfHeight { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			var view = new Vector3((2 * position.x / Screen.width - 1) * HalfHeight * Aspect, (2 * position.y / Screen.height - 1) * HalfHeight, 1);
			return new Ray(transform.position, transform.rotation * view);
		}

		internal bool Sees(Vector3 point)
		{
			Vector3 p = transform.InverseTransformPoint(point);
			return p.z > Near && p.z < Far && Math.Abs(p.y) <= p.z * HalfHeight && Math.Abs(p.x) <= p.z * HalfHeight * Aspect;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		// Enabled, active and its position inside the main camera's view.
		public bool isVisible
		{
			// Unity's isVisible is true while any camera, the scene view included, renders the
			// object's bounds. This stub asks only the main camera, and only about the pivot
			// point.
			get
			{
				Camera cam = Camera.main;
				return enabled && gameObject.activeInHierarchy && cam && cam.Sees(transform.position);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Texture : Object { }
	public class RenderTexture : Texture { }

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			textures.TryGetValue(propertyName, out t);
			return t;
		}
	}

	public static class Graphics
	{
		// No pixels here: the material gets the source as its _MainTex, as the engine documents.
		public static void Blit(Texture source, RenderTexture dest, Material mat) { mat.SetTexture("_MainTex", source); }
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState>();
		AnimationState playing;
		float started;

		internal override Component Copy()
		{
			var a = (Animation)base.Copy();
			a.states = new List<AnimationState>(states);
			return a;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName, clip = clip });
			if (!this.clip)
				this.clip = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = states.Find(x => x.name == name);
			return s == null ? null : s.clip;
		}

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public bool Play() { return clip && Play(clip.name); }

		public bool Play(string animation)
		{
			AnimationState s = states.Find(x => x.name == animation);
			if (s == null)
			{
				Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			playing = s;
			started = Time.time;
			return true;
		}

		public void Stop() { playing = null; }
		public void Rewind() { started = Time.time; }

		// A clip that does not loop ends after its length.
		public bool isPlaying { get { return playing != null && (wrapMode == WrapMode.Loop || Time.time - started < playing.clip.length); } }
		public bool IsPlaying(string name) { return isPlaying && playing.name == name; }
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>
		/// Here it stays true until Stop. Unity's turns false once a non-looping clip has played to
		/// its end.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public float time;
		public float duration = 1f;
		internal bool playing;

		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Empty here; Unity's Clear removes the particles already emitted.
		/// </summary>
		public void Clear(bool withChildren) { }
		public bool IsAlive(bool withChildren) { return playing && time < duration; }
	}
}
