namespace Sample.Model
{
    /// <summary>
    /// Placeholder for a custom validation shared with the client projects.
    /// </summary>
    public static class CustomerValidation
    {
        public static bool IsValidName(string name)
        {
            return !string.IsNullOrEmpty(name);
        }
    }
}
