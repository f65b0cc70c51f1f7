namespace braraVia.Controls
{
    /// <summary>
    /// Handler der ScObjSelector-Ereignisse (SelectedProfileChanged, SelectedObjectChanged, ObjectDblClicked)
    /// </summary>
    public delegate void ScObjSelectorEventHandler(object sender, ScObjSelectorEventArgs e);
}
