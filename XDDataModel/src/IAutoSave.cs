using System;

namespace XDDataModel
{
    /// <summary>
    /// What every auto-saved model shares: it raises SaveObject with itself after a change and
    /// names the changed property's path in PropertyName.
    /// </summary>
    public interface IAutoSave
    {
        event Action<object> SaveObject;
        string[] PropertyName { get; }
    }
}
