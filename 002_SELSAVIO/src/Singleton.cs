// usage: SLGVersion version = Singleton<SLGVersion>.Instance;
/// <summary>
/// Singleton patterns.
/// </summary>
public class Singleton<T> where T : class, new()

{
	private static object _syncobj = new object();
	/// <summary>
	/// Double-checked lock: the volatile field makes the second null check inside the lock see a
	/// finished instance, so new T() runs once. This does not stop other code from calling new T().
	/// </summary>
	private static volatile T _instance = null;

	/// <summary>
	/// Getting the only instance of <see cref="Singleton`1"/>.
	/// </summary>
	public static T Instance
    {
        get
        {
            if (_instance == null)
            {
            	lock (_syncobj)
	            {
	                if (_instance == null)
	                    _instance = new T();
	            }
            }

            return _instance;
        }
    }

}
