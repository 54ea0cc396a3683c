namespace APIInterfaceWrapper
{
    /// <summary>
    /// Empty class with no members; the wrapper's shared types are declared in the same namespace.
    /// </summary>
    class APIGeneric
    {
    }
}
