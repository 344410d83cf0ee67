using UnityEngine;
using Xunit;

public class PruebasCamara {

	[Fact]
	public void checkFontSizeEscalaDesdeOchocientosPixeles () {
		GameObject g = new GameObject("texto");
		g.AddComponent<GUIText>().fontSize = 20;
		GameManager.checkFontSize();
		Assert.Equal(20 * Screen.width / 800, g.guiText.fontSize);
	}
}
