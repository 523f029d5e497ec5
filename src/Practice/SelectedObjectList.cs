using System;

namespace Practice
{
	/// <summary>
	/// An object found under the mouse on the time-scan chart; usage is a name of
	/// DetectorCurvePictureBox.enum_SelectedObject_Usage.
	/// </summary>
	public class SelectedObject
	{
		public string usage = "";
	}

	public class SelectedObjectList : CC_CollectionBase
	{
		public SelectedObjectList(object parent) : base(parent)
		{
		}

		public SelectedObject this[int index]
		{
			get { return (SelectedObject)List[index]; }
		}
	}
}
