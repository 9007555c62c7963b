using System;
using System.Collections.Generic;
using WelbeVel.Common.Api;
using System.Reflection;

namespace WelbeVel.Common.Impl
{
	/// <summary>
	/// The base of all the factory classes
	/// It will load all the types inside the loaded assemblies
	/// Use Get to obtain an instance of the type to get
	/// </summary> 
	public abstract class FactoryBase<T> : IFactory<T>
	{
		protected Dictionary<string, Type> _types;
		
		/// <summary>
		/// Handles all the types inside an assembly
		/// </summary>
		/// <param name="typesInThisAssembly">All the types in an assembly.</param>
		protected abstract void GetTypes(Type[] typesInThisAssembly);
		
		/// <summary>
		/// GetTypes runs from this constructor, before any derived constructor body, so it must not
		/// rely on state set there.
		/// </summary>
		public FactoryBase() 
		{ 
			LoadTypes(); 
		}
        
		/// <summary>
		/// Gets all the loaded types.
		/// </summary>
		public Dictionary<string, Type> Types 
		{ 
			get { return _types; } 
		}
		
		/// <summary>
		/// Loads all the types inside loaded assemblies using a reflection
		/// </summary>
		protected void LoadTypes() 
		{          
			_types = new Dictionary<string, Type>();            
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			
			foreach (Assembly assembly in assemblies)
			{
				Type[] typesInThisAssembly = assembly.GetTypes();
				GetTypes(typesInThisAssembly); 
			}
		}
		
		/// <summary>
		/// Gets the type of to create.
		/// </summary>
		/// <returns>The type to create.</returns>
		/// <param name="id">Id.</param>
		protected Type GetTypeToCreate(string id)
		{
			// Lookups ignore case only if GetTypes stores its keys in lower case.
			id = id.ToLower();
			
			if(!_types.ContainsKey(id))
			{
				throw new KeyNotFoundException("id : " + id);
			}  
			
			return _types[id];
		}
		
		/// <summary>
		/// Gets an instance of the class that was retrieved by reflection
		/// </summary>
		/// <returns>The instance of type T</returns>
		/// <param name="description">The unique name of the Type to load</param>
		/// <param name="objects">Objects to be injected in the class constructor to initialized</param>
		public T Get(string description, params object[] objects)
		{
			// Checked before ToLower so a null id gives ArgumentNullException, not
			// NullReferenceException.
			if(null == description) 
			{
                throw new ArgumentNullException("description");
			}
			
			Type typeToSet = GetTypeToCreate(description);                       
            
			if(null == typeToSet)
            {
				throw new NullReferenceException("type");
            }

			// The constructor is chosen to match the runtime types in objects; with none, the
			// parameterless one is used.
			return (T)Activator.CreateInstance(typeToSet, objects);
		}

	}
}
