// Stand-in for the Unity engine (UnityEngine): cameras, and rendering, sound and animation
// components that only hold their state (nothing is drawn or heard). Not Unity: written from the
// scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An orthographic camera looking along +z from its transform.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float aspect => Screen.width / (float)Screen.height;

		public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

		/// <summary>
		/// Maps as for an unrotated orthographic camera whatever its settings, where Unity uses the
		/// camera's full projection and rotation: x from 0 to Screen.width spans
		/// orthographicSize*aspect either side of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (s.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
				p.y + (s.y / Screen.height * 2f - 1f) * orthographicSize, p.z + s.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3(((w.x - p.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
				((w.y - p.y) / orthographicSize + 1f) / 2f * Screen.height, w.z - p.z);
		}

		public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), Vector3.forward);
	}

	public class Sprite : Object { }
	public class Texture : Object { }
	public class Material : Object { }

	[Serializable]
	public class MaterialPropertyBlock
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		public void SetFloat(string name, float value) => m_Values[name] = value;
		public void SetColor(string name, Color value) => m_Values[name] = value;
		public float GetFloat(string name) => m_Values.TryGetValue(name, out object v) ? (float)v : 0f;
		public Color GetColor(string name) => m_Values.TryGetValue(name, out object v) ? (Color)v : default(Color);
		internal void CopyFrom(MaterialPropertyBlock other)
		{
			m_Values.Clear();
			foreach (var p in other.m_Values) m_Values[p.Key] = p.Value;
		}
	}

	public class Renderer : Component
	{
		readonly MaterialPropertyBlock m_Block = new MaterialPropertyBlock();
		public bool enabled { get; set; } = true;
		public void GetPropertyBlock(MaterialPropertyBlock block) => block.CopyFrom(m_Block);
		public void SetPropertyBlock(MaterialPropertyBlock block) => m_Block.CopyFrom(block);
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
		public bool flipY { get; set; }
	}

	public class TrailRenderer : Renderer
	{
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;
			public static implicit operator MinMaxCurve(float value) => new MinMaxCurve { constant = value };
		}

		/// <summary>A handle on the system's emission, as in Unity: setting the rate changes the system.</summary>
		public struct EmissionModule
		{
			internal ParticleSystem m_System;
			public MinMaxCurve rate { get { return m_System.m_Rate; } set { m_System.m_Rate = value; } }
			public MinMaxCurve rateOverTime { get { return m_System.m_Rate; } set { m_System.m_Rate = value; } }
		}

		MinMaxCurve m_Rate = 10f;
		public EmissionModule emission => new EmissionModule { m_System = this };
		public bool isPlaying { get; private set; }
		public Color startColor { get; set; } = Color.white;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
	}

	public class AudioClip : Object
	{
		public float length { get; }
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		float m_Started;
		bool m_Playing;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		/// <summary>Host: every clip this source has played with PlayOneShot, in order.</summary>
		public readonly List<AudioClip> playedOneShots = new List<AudioClip>();
		/// <summary>
		/// The end of a clip is timed by Time.time, so it follows Time.timeScale, while Unity's
		/// audio plays on in real time.
		/// </summary>
		public bool isPlaying => m_Playing && (loop || clip == null || Time.time - m_Started < clip.length);
		public void Play() { m_Playing = true; m_Started = Time.time; }
		public void Stop() => m_Playing = false;
		public void PlayOneShot(AudioClip oneShot) => playedOneShots.Add(oneShot);
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public float length { get; }
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
		public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);

		// The events passed between two times of playing call their methods on the object.
		internal void Fire(GameObject go, float from, float to)
		{
			// An event at time 0 never fires, since a play starts at 0 and the test is strictly
			// greater; Unity does fire events placed at a clip's start.
			foreach (AnimationEvent e in m_Events.Where(e => e.time > from && e.time <= to).ToList())
				go.SendMessage(e.functionName);
		}
	}

	/// <summary>Legacy clip player: Play sets the clip, which plays until its length passes.</summary>
	public class Animation : Behaviour, ITicking
	{
		readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		AnimationClip m_Playing;
		float m_Time;

		public void AddClip(AnimationClip clip, string newName) => m_Clips[newName] = clip;
		public AnimationClip GetClip(string name) => m_Clips.TryGetValue(name, out AnimationClip c) ? c : null;
		public bool isPlaying => m_Playing != null;
		public bool IsPlaying(string name) => m_Playing != null && m_Playing == GetClip(name);

		public bool Play(string name)
		{
			m_Playing = GetClip(name);
			m_Time = 0f;
			return m_Playing != null;
		}

		public void Stop() => m_Playing = null;
		public void Stop(string name)
		{
			if (IsPlaying(name)) m_Playing = null;
		}

		void ITicking.Tick()
		{
			if (m_Playing == null) return;
			AnimationClip clip = m_Playing;
			float before = m_Time;
			m_Time += Time.deltaTime;
			clip.Fire(gameObject, before, m_Time);
			if (m_Time >= clip.length && m_Playing == clip) m_Playing = null;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
		/// <summary>Host: the state each layer starts in.</summary>
		public string entryState = "";
		/// <summary>Host: the state machine behaviours of each state.</summary>
		public readonly Dictionary<string, StateMachineBehaviour[]> stateBehaviours = new Dictionary<string, StateMachineBehaviour[]>();
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		public bool IsName(string name) => m_Name == name;
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	/// <summary>Holds parameters, layer weights and the state each layer is in; Play enters a state.</summary>
	public class Animator : Behaviour, ITicking
	{
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		readonly Dictionary<int, float> m_Weights = new Dictionary<int, float>();
		readonly Dictionary<int, string> m_States = new Dictionary<int, string>();
		float m_StateTime;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
			=> new AnimatorStateInfo { m_Name = m_States.TryGetValue(layerIndex, out string s) ? s : runtimeAnimatorController?.entryState };
		public float GetLayerWeight(int layerIndex) => m_Weights.TryGetValue(layerIndex, out float w) ? w : (layerIndex == 0 ? 1f : 0f);
		public void SetLayerWeight(int layerIndex, float weight) => m_Weights[layerIndex] = weight;
		/// <summary>
		/// Always false because Play switches state at once and no transitions exist here, unlike
		/// Unity.
		/// </summary>
		public bool IsInTransition(int layerIndex) => false;

		public void Play(string stateName, int layer = -1)
		{
			int index = Math.Max(layer, 0);
			m_States[index] = stateName;
			m_StateTime = 0f;
			StateMachineBehaviour[] behaviours = null;
			if (runtimeAnimatorController?.stateBehaviours.TryGetValue(stateName, out behaviours) == true)
				foreach (StateMachineBehaviour b in behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(index), index);
		}

		public void SetBool(string name, bool value) => m_Parameters[name] = value;
		public void SetFloat(string name, float value) => m_Parameters[name] = value;
		public void SetInteger(string name, int value) => m_Parameters[name] = value;
		public bool GetBool(string name) => m_Parameters.TryGetValue(name, out object v) && (bool)v;
		public float GetFloat(string name) => m_Parameters.TryGetValue(name, out object v) ? (float)v : 0f;

		void ITicking.Tick()
		{
			// Only layer 0 is ticked, its clip found by a name equal to the state's, and the state
			// time only grows, so each event fires at most once per Play; Unity plays each state's
			// own motion on every layer.
			AnimationClip clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == GetCurrentAnimatorStateInfo(0).m_Name);
			float before = m_StateTime;
			m_StateTime += Time.deltaTime * speed;
			clip?.Fire(gameObject, before, m_StateTime);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public string text { get; set; } = "";
	}

	public class Image : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine.SceneManagement
{
	// The scripts name the namespace only; scenes load through Application.
	public static class SceneManager { }
}
