// Stand-in for UnityEngine.Behaviour: a component that can be switched on and off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal bool awoken;
		internal bool started;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy)
					Messages.Send(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}
}
