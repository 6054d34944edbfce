namespace BradaTia.Resources {
    public class Manager {
        public static string GetString(string name) {
	        // Null or empty names return an empty string without any lookup.
	        if (string.IsNullOrEmpty(name))
	            return string.Empty;
            // A name with no matching resource yields null, not an empty string.
            return Properties.Resources.ResourceManager.GetString(name);
        }
    }
}
