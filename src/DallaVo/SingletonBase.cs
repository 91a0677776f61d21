using System;
using System.Globalization;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace DallaVo
{
	/// <summary>
	/// This abstract base class provides the concrete
	/// [Singleton pattern](http://en.wikipedia.org/wiki/Singleton_Pattern) implementation
	/// that uses a static initialiser in C#.
	/// <para>
	/// The implementation is thread-safe without have an &amp;quot;expliclit&amp;quot; static 
	/// constructor that the C# compiler will not mark as &amp;quot;beforefieldinit&amp;quot;.
	/// </para>
	/// </summary>
	/// <remarks>
	/// The concrete [Singleton pattern](http://en.wikipedia.org/wiki/Singleton_Pattern) implementations
	/// inherits from this class must have a <b>private</b> constructor.
	/// </remarks>
	/// <example>
	/// The following code snippet illustrates the concrete [Singleton pattern](http://en.wikipedia.org/wiki/Singleton_Pattern) implementation 
	/// using this base class:
	/// <code>
	/// using System;
	/// using DallaVo;
	/// 
	/// public sealed class Singleton: SingletonBase<Singleton>
	/// {
	///    Singleton() {}
	///    public void MethodName() {}
	///    public string PropertyName { get; set; }
	/// }
	/// </code>
	///<para>  
	/// Usage:
	/// <code>
	/// Singleton.Instance.MethodName();       
	/// string Prop = Singleton.Instance.PropertyName;
	/// </code>
	/// </para> 
	/// </example>
	/// <threadsafety static="true" instance="false"/>
	/// <typeparam name="T">The concrete Singleton class type.</typeparam>
	public abstract class SingletonBase<T> where T : class
	{
		/// <summary>
		/// SingletonBase Constructor
		/// </summary>
		protected SingletonBase()
		{ }

		/// <value>
		/// The concrete Singleton object.
		/// </value>
		[SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
		public static T Instance
		{
			get
			{
				// First access runs SingletonFactory's static constructor. The runtime runs a type
				// initializer only once, so exactly one T is built even with concurrent callers.
				return SingletonFactory.Instance;
			}
		}

		/// <summary>
		/// This could just be defined as a private nested class directly under the SingletonBase class,
		/// but since it is a generic class, the static initialiser will be triggered for each unqiue type T. 
		/// This way we put only the static initialiser in a private nested class that will be triggered 
		/// on the first call to <see cref="SingletonBase{T}.Instance"/>.
		/// </summary>
		class SingletonFactory
		{
			internal static readonly T Instance;

			private SingletonFactory() { }

			[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
			static SingletonFactory()
			{
				// If construction throws, the type initializer fails, and every later Instance
				// access throws TypeInitializationException.
				Instance = GetInstance();
			}

			[SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Type.InvokeMember")]
			private static T GetInstance()
		    {
		        var type = typeof(T);
		        try
		        {
		            // Only non-public instance constructors are searched. A type offering only a
		            // public or parameterised constructor raises MissingMethodException here.
		            return (T)type.InvokeMember(type.Name, BindingFlags.CreateInstance | BindingFlags.NonPublic | BindingFlags.Instance, null, null, null, CultureInfo.InvariantCulture);
		        }
		        catch (MissingMethodException e)
		        {
		            // Rewrapped so the message names the type that needs a private constructor.
		            throw new TypeLoadException(string.Format(CultureInfo.CurrentCulture, "The type '{0}' must have a private constructor to be used in the Singleton pattern.", type.FullName), e);
		        }
		    }
		}
	}
}
