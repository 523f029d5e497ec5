using System;
using System.Runtime.Serialization;

namespace GalmeLio
{
	/// <summary>
	/// Lets a BinaryFormatter that reads a spectrum or run file make only the types these files hold:
	/// the program's own (its enums) and the plain system values beside them. Any other type named in a
	/// file is refused, so a file from elsewhere can't make objects of its choosing.
	/// </summary>
	public class SpectrumFileBinder : SerializationBinder
	{
		static Type[] systemTypes = { typeof(string), typeof(DateTime), typeof(decimal), typeof(System.Drawing.Color),
			typeof(System.Drawing.Font), typeof(System.Drawing.FontStyle), typeof(System.Drawing.GraphicsUnit) };

		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if (type == null)
				type = typeof(SpectrumFileBinder).Assembly.GetType(typeName, false);
			Type valueType = (type != null && type.IsArray) ? type.GetElementType() : type;
			if (valueType != null && !valueType.IsGenericType && (valueType.Assembly == typeof(SpectrumFileBinder).Assembly || valueType.IsPrimitive || Array.IndexOf(systemTypes, valueType) >= 0))
				return type;
			throw new SerializationException("The file holds a type that a spectrum file doesn't: " + typeName);
		}
	}
}
