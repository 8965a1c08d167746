// Stand-in for Vungle's ad orientation setting.
public enum VungleAdOrientation
{
	AutoRotate
}
