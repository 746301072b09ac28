/*
 * A serialization binder that resolves saved type names against the running assembly.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

public sealed class VersionDeserializationBinder : SerializationBinder 
{	
	public VersionDeserializationBinder()
	{	}
		
   /// <summary>
   /// The incoming assembly name is replaced with the executing assembly's full name, so a type
   /// still resolves by name when the stored assembly name differs. A null or empty assembly or
   /// type name returns null.
   /// </summary>
   public override Type BindToType(string assemblyName, string typeName)
   {   	if(!string.IsNullOrEmpty(assemblyName))
   	{		if(!string.IsNullOrEmpty(typeName))
   		{			Type typeToDeserialize = null;
					assemblyName = Assembly.GetExecutingAssembly().FullName;
					
					// The following line of code returns the type.
					typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
					return typeToDeserialize;
   		}   	}   	return null;      
   }
}
