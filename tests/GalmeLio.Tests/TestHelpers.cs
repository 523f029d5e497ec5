using System;
using System.Reflection;
using System.Windows.Forms;

namespace GalmeLio.Tests
{
	static class TestHelpers
	{
		// Answers each modal dialog the program opens (its message boxes) by closing it.
		public static Timer CloseModalForms(int interval)
		{
			Timer closer = new Timer();
			closer.Interval = interval;
			closer.Tick += delegate
			{
				foreach (Form form in System.Windows.Forms.Application.OpenForms)
				{
					if (form.Modal)
					{
						form.Close();
						break;
					}
				}
			};
			closer.Start();
			return closer;
		}

		// A field of o, public or not, declared on its type or a base type.
		public static object Field(object o, string name)
		{
			Type type = o.GetType();
			while (type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) == null)
				type = type.BaseType;
			return type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).GetValue(o);
		}
	}
}
