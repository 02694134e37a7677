/*
 * Gives each component type T a single instance that survives scene loads. Instance finds an
 * existing one or creates a hidden holder object for it, and Awake keeps the first registered copy
 * and destroys the GameObject of any later duplicate.
 */
using UnityEngine;

public class PersistentSingleton<T> : MonoBehaviour where T:Component
{
    private static T _instance;
	
	public static T Instance
    {
        get
        {
            if( _instance == null ) {
                // 查找该类型实例是否存在
                _instance = ( T )FindObjectOfType( typeof( T ) );
                
                if( _instance == null ) {
                    // 保证实例存在
                    var obj = new GameObject { hideFlags = HideFlags.HideAndDontSave };
                    _instance = obj.AddComponent< T >();
                }
            }
            
            return _instance;
        }
    }

	public virtual void Awake()
	{
	    DontDestroyOnLoad( gameObject );
		
		if( _instance == null ) {
			_instance = this as T;
		}
		else {
			Destroy( gameObject );
		}
	}
}
