// Stand-in for NGUI's UITexture: a widget showing its material's texture.
public class UITexture : UIWidget
{
}
