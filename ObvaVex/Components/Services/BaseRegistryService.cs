/*
 * Key-value settings store that keeps every stored value as an AES-encrypted string in memory and
 * leaves persistence to a derived class through Deserialize and Serialize. Values are encrypted
 * with a random password that lives in the same dictionary under PasswordKey. Keys are encrypted
 * with PasswordKey itself only when written out, and decrypted when loaded. The constructor loads
 * at once. Each successful change is saved immediately unless BeginEdit has raised the edit depth;
 * in that case the save waits for the EndEdit that brings the depth back to zero.
 */
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Components.Services
{
    /// <summary>
    /// Represents a base <see cref="IRegistryService"/> service, used to store values
    /// </summary>
    public abstract class BaseRegistryService : IRegistryService
    {
        #region Fields / Attributes

        /// <summary>
        /// Contains the password used to store data internally in the file system (in order to obfucate data)
        /// </summary>
        private const string PasswordKey = "REGISTRY_PASSWORD_KEY_PLACEHOLDER";

        /// <summary>
        /// Represents the current list of keys and values
        /// </summary>
        private Dictionary<string, string> values;
        /// <summary>
        /// Stores the number of levels that the service has been disabled in
        /// </summary>
        private int stopCount;
        /// <summary>
        /// Gets if the service has been modified and a save must be done in order to store data
        /// </summary>
        private bool modified;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the internal password used to protect values (in internal/disk memory)
        /// </summary>
        private string Password
        {
            // If the dictionary has no entry under PasswordKey, CryptographyUtils generates a
            // random password (with 16 passed as its argument) and adds it. This addition triggers
            // no save of its own and reaches storage with the next Save. Every later read returns
            // the same string.
            get
            {
                //Get the current password
                string password;
                if(!values.TryGetValue(PasswordKey, out password))
                {
                    //Internal password not set => Generate it
                    password = CryptographyUtils.GenerateRandomPassword(16);
                    values.Add(PasswordKey, password);
                }
                //Retrieve it
                return password;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Load runs from the base constructor, so the derived Deserialize is called before the
        /// derived constructor body has run and cannot rely on state that body sets.
        /// </summary>
        public BaseRegistryService()
        {
            Load();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Deserialize data from the external data storage implementation
        /// </summary>
        /// <returns>Data; otherwise default</returns>
        protected abstract RegistryData Deserialize();
        /// <summary>
        /// Serializes data from the external data storage implementation
        /// </summary>
        /// <param name="data">Data to serialize</param>
        protected abstract void Serialize(RegistryData data);

        /// <summary>
        /// Stops the current service to store registry updates (changes will be stored when <see cref="EndEdit"/> is called)
        /// </summary>
        public void BeginEdit()
        {
            // Calls nest, and each BeginEdit needs a matching EndEdit. Example: BeginEdit,
            // BeginEdit, TrySetValue, EndEdit leaves the depth at 1 with no save; the second
            // EndEdit brings it to 0 and saves once.
            stopCount++;
        }
        /// <summary>
        /// Enables the service to store registry and apply all modifications
        /// </summary>
        public void EndEdit()
        {
            stopCount--;

            //Save?
            if(stopCount == 0 && modified)
            {
                // The flag is cleared before saving, and Save swallows its own errors, so a failed
                // write is not attempted again here.
                modified = false;
                Save();
            }
        }
        /// <summary>
        /// Gets the registry value from the specified key
        /// </summary>
        /// <typeparam name="T">Value type</typeparam>
        /// <param name="key">Key to get</param>
        /// <param name="value">Retrieved value</param>
        /// <param name="defaultValue">Default value in case of error</param>
        /// <returns>Result</returns>
        public bool TryGetValue<T>(string key, out T value,
            T defaultValue = default(T))
        {
            // Reads through Password, which creates and stores a password on the first call if
            // none exists.
            return TryGetValue(key, Password, out value, defaultValue);
        }
        /// <summary>
        /// Sets the registry value from the specified key
        /// </summary>
        /// <typeparam name="T">Value type</typeparam>
        /// <param name="key">Key value</param>
        /// <param name="value">Value</param>
        /// <returns>Result</returns>
        public bool TrySetValue<T>(string key, T value)
        {
            // Null values are rejected before any encryption, and nothing is saved.
            if (value == null)
                return false;

            //Try to set the new value
            if (TrySetValue(key, Password, value))
            {
                //Can save?
                if (stopCount == 0)
                    Save();
                else //Mark as modified
                    modified = true;
                // Reached only when the dictionary actually changed; an unchanged value or a
                // failed encryption returns false below without saving.
                return true;
            }
            //Default case
            return false;
        }
        /// <summary>
        /// Removes the specified key
        /// </summary>
        /// <param name="key">Key value</param>
        /// <returns>Result</returns>
        public bool Remove(string key)
        {
            // Keys are held unencrypted in memory, so the caller's key is used as it is; a missing
            // key returns false and nothing is saved.
            if(values.Remove(key))
            {
                //Can save?
                if (stopCount == 0)
                    Save();
                else //Mark as modified
                    modified = true;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Loads from the implementation of this service
        /// </summary>
        private void Load()
        {
            try
            {
                // The dictionary is created before anything that can throw, so the store is usable
                // even when loading fails. An exception ends loading silently and keeps the
                // entries added so far.
                values = new Dictionary<string, string>();

                //Get data
                RegistryData data = Deserialize();
                // Null data from Deserialize leaves an empty store.
                if (data == null)
                    return;

                //Iterate items
                foreach(RegistryItem item in data.Items)
                {
                    //Decrypt key and add it
                    string key = CryptographyUtils.AesDecrypt(item.Key, PasswordKey);
                    // Only the key is decrypted here; the value stays encrypted until TryGetValue
                    // reads it. A duplicate decrypted key makes Add throw, which ends the load at
                    // that item.
                    values.Add(key, item.Value);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Save into the implementation of this service
        /// </summary>
        private void Save()
        {
            //Security check
            try
            {
                // Every entry is written, the password entry included. Keys are encrypted with
                // PasswordKey, and values are stored exactly as held in memory. Any exception,
                // including one from Serialize, is swallowed, so callers never learn of a failed
                // save.
                List<RegistryItem> items = new List<RegistryItem>();

                //Iterate items
                foreach (var item in values)
                {
                    
                    //Encrypt the key
                    string key = CryptographyUtils.AesEncrypt(item.Key, PasswordKey);

                    //Create and add the new item
                    items.Add(new RegistryItem(key, item.Value));
                }

                //Create data and serialize
                RegistryData data = new RegistryData()
                {
                    Items = items.ToArray(),
                };
                Serialize(data);
            }
            catch { }
        }

        /// <summary>
        /// Tries to get the registry value from the specified value
        /// </summary>
        /// <typeparam name="T">Type of the value</typeparam>
        /// <param name="key">Value key</param>
        /// <param name="password">Password</param>
        /// <param name="value">Value</param>
        /// <param name="defaultValue">Default value in case of error</param>
        /// <returns>Result</returns>
        private bool TryGetValue<T>(string key, string password, out T value,
            T defaultValue = default(T))
        {
            // A missing key, a decryption failure or a failed conversion all end the same way:
            // value is set to defaultValue and false is returned.
            try
            {
                //Get and decrypt the current value
                string encrypt;
                if (values.TryGetValue(key, out encrypt))
                {
                    string str = CryptographyUtils.AesDecrypt(encrypt, password);
                    // The decrypted text is converted to T with the ChangeType extension.
                    value = str.ChangeType<T>();
                    return true;
                }
            }
            catch { }
            //Default values
            value = defaultValue;
            return false;
        }
        /// <summary>
        /// Trie to set the registry value for the specified key
        /// </summary>
        /// <typeparam name="T">Value type</typeparam>
        /// <param name="key">Key value</param>
        /// <param name="password">Password</param>
        /// <param name="value">Value</param>
        /// <returns>Result</returns>
        private bool TrySetValue<T>(string key, string password, T value)
        {
            try
            {
                //Encrypt the value and set it on the dictionary
                string encrypted = CryptographyUtils.AesEncrypt(value.ChangeType<string>(), password);
                // A null result from AesEncrypt leaves the store untouched and returns false.
                if (encrypted != null)
                {
                    //Get is exists
                    string currentValue;
                    // When the stored string equals the newly encrypted one, nothing changes and
                    // false is returned, so the public TrySetValue skips the save.
                    if (values.TryGetValue(key, out currentValue) && currentValue == encrypted)
                        return false;

                    // Indexer assignment adds a new key or overwrites an existing one.
                    values[key] = encrypted;
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        #endregion
    }
}
