/*
 * Stores, reads and deletes string values by key in the app's default shared preferences. Each
 * public method first makes sure the preferences handle exists, so the methods can be called in
 * any order. Writes go through an editor and are committed synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Xamarin.Forms;
using eRedbook.Droid;
using Android.Content;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.OS;

[assembly: Dependency(typeof(ProtectedData_Android))]
namespace eRedbook.Droid
{
    public class ProtectedData_Android : IProtectedData
    {
        /// <summary>
        /// Created on first use by initializePreference and then reused for the life of this
        /// instance.
        /// </summary>
        private ISharedPreferences _preferences;

        private void initializePreference()
        {
            if (_preferences == null)
            {
                _preferences = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            }
        }


        /// <summary>
        /// Overwrites any value already stored under the key; returns Commit's result, which is
        /// true only when the edit reached persistent storage.
        /// </summary>
        public bool Protect(string key, string value)
        {
            initializePreference();
            // Get editor
            ISharedPreferencesEditor editor = _preferences.Edit();

            // Put the key-value pair.
            editor.PutString(key, value);

            // Commit.
            return editor.Commit();
        }

        public string Unprotect(string key)
        {
            initializePreference();

            // A missing key returns the null default. Any exception from the lookup is swallowed,
            // and the method then returns null too.
            try
            {
                // Get the value for the provided key.
                return _preferences.GetString(key, null);
            }
            catch
            {
                // Ignore if unable to find the provided key.
            }

            return null;
        }


        public void Remove(string key)
        {
            initializePreference();
            // Remove the k-v pairs if the provided key exists.
            if (_preferences.Contains(key))
            {
                // Because of the Contains check, a key that is not present causes no editor to be
                // created and nothing to be committed.
                ISharedPreferencesEditor editor = _preferences.Edit();
                editor.Remove(key);
                editor.Commit();
            }
        }
    }
}
