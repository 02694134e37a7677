/*
 * Gives MonoBehaviour type T a static Instance that finds and caches the first object of that type
 * in the scene on first use. If there is none, it logs an error and returns null, and it never
 * creates an object.
 */
using UnityEngine;

namespace ProD
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T instance;

        // 返回单例对象
        public static T Instance
        {
            get
            {
                if( instance == null ) {
                    instance = (T) FindObjectOfType( typeof( T ) );

                    if( instance == null ) {
                        Debug.LogError( "An instance of " + typeof( T ) + " is needed in the scene, but there is none." );
                    }
                }

                return instance;
            }
        }
    }
}
