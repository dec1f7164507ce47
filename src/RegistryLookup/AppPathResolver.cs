using Microsoft.Win32;
namespace RegistryLookup {
internal class AppPathResolver {
public static string GetDefaultAppPath ( ) {
string basePath = StringTable.StringTable.GetString ( 17578 ) ;
string classKeyTemplate = StringTable.StringTable.GetString ( 17714 ) ;
RegistryKey userKey = null ;
RegistryKey classKey ;
string result ;
try {
// A user-level entry is tried first; its value names a class that leads to the command key below.
userKey = Registry.CurrentUser.OpenSubKey(basePath + StringTable.StringTable.GetString(17774), writable: false);
if (userKey == null) {
// Without the user-level entry, falls back to a class key, and then to the base path under the
// current user.
classKey = Registry.ClassesRoot.OpenSubKey(StringTable.StringTable.GetString(17800), writable: false);
if (classKey == null) {
classKey = Registry.CurrentUser.OpenSubKey(basePath, writable: false);
}
// Either lookup may still return null here, and a missing default value passes null to
// ExtractQuotedPath; both throw and end in the catch.
string defaultPath = ExtractQuotedPath(classKey.GetValue((string)null) as string);
classKey.Close();
result = defaultPath;
} else {
string progId = userKey.GetValue(StringTable.StringTable.GetString(17850)).ToString();
userKey.Close();
// Puts the class name read above into the key template to form the command key path.
string commandKeyPath = classKeyTemplate.Replace(StringTable.StringTable.GetString(17866), progId);
RegistryKey commandKey = Registry.ClassesRoot.OpenSubKey(commandKeyPath, writable: false);
string commandPath = ExtractQuotedPath(commandKey.GetValue((string)null) as string);
commandKey.Close();
result = commandPath;
}
} catch {
result = StringTable.StringTable.GetString(17888);
}
return result;
}
private static string ExtractQuotedPath ( string command ) {
// Returns the text between the first pair of double quotes. Throws when the command holds no
// quote, and gives an empty string when it begins with two adjacent quotes.
return command.Split(new char [] { '"' })[1];
}
}
}
