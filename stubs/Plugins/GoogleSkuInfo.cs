// Stand-in for Prime31's GoogleSkuInfo: the game only names the type; the inventory is empty.
public class GoogleSkuInfo
{
}
