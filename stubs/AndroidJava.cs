// Stand-in for Unity's Android plug-in bridge (AndroidJavaClass, AndroidJavaObject), which reaches the
// Java plug-ins (ranking board, recommended apps) on the phone: each call is written to the log.
using System.Linq;

namespace UnityEngine {
	public class AndroidJavaObject {
		protected string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		public override string ToString() {
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}

		public T GetStatic<T>(string fieldName) {
			return (T)(object)new AndroidJavaObject(className + "." + fieldName);
		}

		public void CallStatic(string methodName, params object[] args) {
			Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")");
		}
	}
}
