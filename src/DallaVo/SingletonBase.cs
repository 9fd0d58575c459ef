/*
 * Gives each derived type T a single, lazily built instance behind a static property. The nested
 * factory's static constructor runs once, on the first read of Instance. It creates T by
 * reflection through a non-public parameterless constructor, so T needs no public constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
namespace DallaVo{
public abstract class SingletonBase<T> where T : class
{
	protected SingletonBase ()
	{
	}

	[SuppressMessage ("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
	public static T Instance
	{
		get
		{
			return SingletonFactory.Instance;
		}
	}

	private class SingletonFactory
	{
		private SingletonFactory ()
		{
		}

		internal static readonly T Instance;

		[SuppressMessage ("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static SingletonFactory ()
		{
			Instance = GetInstance ();
		}

		[SuppressMessage ("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Type.InvokeMember")]
		private static T GetInstance ()
		{
			Type type = typeof ( T );

			try
			{
				// CreateInstance with NonPublic looks up a non-public constructor that takes no
				// arguments.
				return (T) type.InvokeMember ( type.Name, BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic, null, null, null, CultureInfo.InvariantCulture );
			}
			catch ( MissingMethodException exception )
			{
				// Because this throws inside a static constructor, callers see it wrapped in a
				// TypeInitializationException.
				throw new TypeLoadException ( string.Format ( CultureInfo.CurrentCulture, "The type '{0}' must have a private constructor to be used in the Singleton pattern.", type.FullName ), exception );
			}
		}
	}
}
}
