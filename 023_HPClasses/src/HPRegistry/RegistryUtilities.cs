using Microsoft.Win32;

namespace HPRegistry
{
    public class RegistryUtilities
    {
        // Renames a subkey of the passed in parentKey using only
        // registry permissions.
        public bool RenameSubKey(RegistryKey parentKey, string subKeyName, string newSubKeyName)
        {
            // The copy runs before the delete, so an exception during the copy leaves the source
            // in place. If newSubKeyName already exists, its contents are merged with the copy.
            CopyKey(parentKey, subKeyName, newSubKeyName);
            parentKey.DeleteSubKeyTree(subKeyName);
            return true;
        }

        // Copy a registry key.
        public bool CopyKey(RegistryKey parentKey, string keyNameToCopy,
            string newKeyName)
        {
            //Create new key
            RegistryKey destinationKey = parentKey.CreateSubKey(newKeyName);

            //Open the sourceKey we are copying from
            RegistryKey sourceKey = parentKey.OpenSubKey(keyNameToCopy);

            // The source is opened read-only, which is enough for copying.
            RecurseCopyKey(sourceKey, destinationKey);
            return true;
        }

        private void RecurseCopyKey(RegistryKey sourceKey,
            RegistryKey destinationKey)
        {

            //copy all the values
            foreach (string valueName in sourceKey.GetValueNames())
            {
                // Environment names stay unexpanded, and the original value kind is passed on, so
                // expandable strings keep their form.
                object objValue = sourceKey.GetValue(valueName, null,
                    RegistryValueOptions.DoNotExpandEnvironmentNames);
                RegistryValueKind valKind = sourceKey.GetValueKind(valueName);

                destinationKey.SetValue(valueName, objValue, valKind);
            }

            //For Each subKey
            //Create a new subKey on destination
            //Call RecurseCopyKey (recursively)
            foreach (string sourceSubKeyName in sourceKey.GetSubKeyNames())
            {
                // Values are copied before subkeys, and recursion follows the depth of the key
                // tree.
                RegistryKey sourceSubKey = sourceKey.OpenSubKey(sourceSubKeyName);
                RegistryKey destSubKey =
                    destinationKey.CreateSubKey(sourceSubKeyName);
                RecurseCopyKey(sourceSubKey, destSubKey);
            }
        }
    }
}
