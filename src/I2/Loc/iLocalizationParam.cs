/*
 * Declares two interfaces: one returns a named parameter's value, the other loads assets from
 * bundles.
 */
namespace I2.Loc
{
    public interface ILocalizationParamsManager 
    { 
        string GetParameterValue (string Param); 
    }

    public interface IResourceManager_Bundles 
    {
        T LoadFromBundle<T> (string path) where T : UnityEngine.Object;
    }
}
