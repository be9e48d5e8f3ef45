/*
 * Holds the live target-bound objects and their on-target count; Clear stops every storyboard
 * before emptying both.
 */
using System.Collections.Generic;

namespace Module.Tasks.TaskMoveToCenter
{
	public class ObjectsToTarget
	{
		public List<ObjectToTarget> objects = new List<ObjectToTarget>();

		public int onTargetCount;

		public void Clear()
		{
			foreach (ObjectToTarget objectToTarget in objects)
				objectToTarget.storyboard.Stop();
			objects.Clear();

			onTargetCount = 0;
		}
	}
}
