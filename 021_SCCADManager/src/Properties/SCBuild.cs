namespace SCCADManager.Properties
{
}
