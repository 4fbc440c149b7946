/*
 * Gives each class T one shared instance, which the runtime creates lazily when Instance is first
 * read.
 */
namespace Valrinor.Common
{
    public class NZSingleton<T>
		where T : class, new()
    {
		private class Nested
		{
			internal static readonly T instance = new T();
		}
        
        protected NZSingleton() { }

		public static T Instance {
			get { return Nested.instance; }
		}
    }
}
