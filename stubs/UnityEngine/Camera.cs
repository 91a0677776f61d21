// Stand-in for the Unity engine: Camera, maps screen pixels (960 x 640) to the world, orthographic or perspective.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float m_OrthographicSize = 5f;

		public float fov = 60f;
		public float nearClipPlane = 0.3f;

		// Orthographic once orthographicSize is set, or when set here.
		public bool orthographic;

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set
			{
				m_OrthographicSize = value;
				orthographic = true;
			}
		}

		// The first enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera mainCamera
		{
			get
			{
				Camera first = null;
				foreach (Component component in Engine.components)
				{
					Camera camera = component as Camera;
					if (camera == null || !camera.m_Enabled || !camera.m_GameObject.activeInHierarchy)
					{
						continue;
					}
					if (camera.m_GameObject.tag == "MainCamera")
					{
						return camera;
					}
					if (first == null)
					{
						first = camera;
					}
				}
				return first;
			}
		}

		// World units per pixel for an orthographic camera (half the screen height is orthographicSize).
		float UnitsPerPixel
		{
			get { return m_OrthographicSize / (Screen.height * 0.5f); }
		}

		float TanHalfFov
		{
			get { return Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad); }
		}

		// position.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float dx = position.x - Screen.width * 0.5f;
			float dy = position.y - Screen.height * 0.5f;
			Vector3 local;
			if (orthographic)
			{
				local = new Vector3(dx * UnitsPerPixel, dy * UnitsPerPixel, position.z);
			}
			else
			{
				float scale = TanHalfFov * position.z / (Screen.height * 0.5f);
				local = new Vector3(dx * scale, dy * scale, position.z);
			}
			return t.position + t.rotation * local;
		}

		// Pixels, with z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float sx;
			float sy;
			if (orthographic)
			{
				sx = local.x / UnitsPerPixel;
				sy = local.y / UnitsPerPixel;
			}
			else
			{
				float scale = local.z == 0f ? 0f : (Screen.height * 0.5f) / (TanHalfFov * local.z);
				sx = local.x * scale;
				sy = local.y * scale;
			}
			return new Vector3(sx + Screen.width * 0.5f, sy + Screen.height * 0.5f, local.z);
		}

		// From the near plane through the pixel: along the camera's forward for an orthographic camera, spreading by fov otherwise.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic)
			{
				return new Ray(origin, transform.forward);
			}
			return new Ray(origin, origin - transform.position);
		}
	}
}
