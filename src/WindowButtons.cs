namespace VallaVan
{
    /// <summary>
    /// Available buttons on the Wizard Window
    /// </summary>
    public enum WindowButtons
    {
        /// <summary>
        /// No button will be visible
        /// </summary>
        None = 0,
        /// <summary>
        /// Back button will be visible
        /// </summary>
        Back,
        /// <summary>
        /// Next button will be visible
        /// </summary>
        Next,
        /// <summary>
        /// Cancel button will be visible
        /// </summary>
        Cancel,
        /// <summary>
        /// Back and Cancel buttons will be visible
        /// </summary>
        BackCancel,
        /// <summary>
        /// Cancel and Next will be visible
        /// </summary>
        NextCancel,
        /// <summary>
        /// Back, Next and Cancel will be visible
        /// </summary>
        BackNextCancel
    };
}
