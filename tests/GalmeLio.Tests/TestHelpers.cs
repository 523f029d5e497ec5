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

		// Answers the topmost modal dialog as a user would: Yes to a question, Path in the file name
		// box of a Save or Open dialog; any other dialog is closed. Dialogs counts them.
		public class DialogAnswerer : IDisposable
		{
			public string Path;
			public int Dialogs;
			Timer timer = new Timer();
			System.Collections.Generic.List<Form> answered = new System.Collections.Generic.List<Form>();

			public DialogAnswerer(string path)
			{
				Path = path;
				timer.Interval = 200;
				timer.Tick += delegate
				{
					for (int i = System.Windows.Forms.Application.OpenForms.Count - 1; i >= 0; i--)
					{
						Form form = System.Windows.Forms.Application.OpenForms[i];
						if (!form.Modal) continue;
						// A dialog that is still open after its answer (a file dialog that refused
						// the name) is closed, so that the test fails instead of waiting.
						if (answered.Contains(form))
						{
							form.Close();
							return;
						}
						answered.Add(form);
						Dialogs++;
						Button answer = null;
						foreach (Control control in form.Controls)
						{
							if (control is Button && (control.Text == "Yes" || control.Text == "Save" || control.Text == "Open"))
								answer = (Button)control;
							else if (control.GetType() == typeof(ComboBox) && !control.Text.Contains("*"))
								control.Text = Path; // the file name box
						}
						// Clicked once this tick is over, so that a dialog the click opens is answered too.
						if (answer != null)
							form.BeginInvoke(new MethodInvoker(answer.PerformClick));
						else
							form.Close();
						return;
					}
				};
				timer.Start();
			}

			public void Dispose()
			{
				timer.Dispose();
			}
		}

		// An object of another program's, in a file given to this one: it notes whether it was made.
		[Serializable]
		public class OtherProgramsObject : System.Runtime.Serialization.ISerializable
		{
			public static bool made;

			public OtherProgramsObject() { }

			OtherProgramsObject(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				made = true;
			}

			public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) { }
		}

		// Calls target's event handler of that name, public or not, as a click without arguments.
		public static void Invoke(object target, string handler)
		{
			target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Invoke(target, new object[] { null, null });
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
