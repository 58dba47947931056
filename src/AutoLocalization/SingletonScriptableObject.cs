using UnityEngine;

namespace AutoLocalization
{
    /// <summary>
    /// A ScriptableObject with one shared instance, made the first time Entity is read.
    /// </summary>
    public abstract class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
    {
        private static T entity;

        public static T Entity
        {
            get
            {
                if (entity == null)
                {
                    entity = CreateInstance<T>();
                }
                return entity;
            }
        }
    }
}
