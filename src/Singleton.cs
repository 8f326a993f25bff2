/*
 * Lazily creates one shared instance per type for plain classes that derive from the empty
 * ISingleton marker and have a parameterless constructor.
 */
using System;
/// <summary>
/// 1.要求子类必须是具备无参数构造函数
/// 2.可以继承加载
/// </summary>

public class ISingleton
{
}

public class SingletonHW<T> : ISingleton where T : ISingleton, new()
{
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Activator.CreateInstance<T>();
            }
            return _instance;
        }
    }
    private static T _instance;

}
