/*
 * Declares keyed string operations: Protect stores a value and returns a bool, Unprotect reads it
 * back, and Remove deletes it.
 */
namespace eRedbook
{
    public interface IProtectedData
    {
        bool Protect(string key, string value);
        string Unprotect(string key);
        void Remove(string key);
    }
}
