using Xunit;

public class MenusTests
{
    [Fact]
    public void Intro_start_leads_to_the_main_menu_with_a_click_sound_and_exit_quits()
    {
        Anfitrion a = Juego.Nuevo();
        Assert.Equal("Intro", a.J1.Escena);
        var clic = a.J1.Comp<UnityEngine.AudioSource>("clickSound");
        a.Hacer("1 click startButton", "2 click exitButton");
        Assert.Equal("MainMenu", a.J1.Escena);
        Assert.True(clic.isPlaying);
        Assert.True(a.J2.Cerrado);
        Assert.False(a.J1.Cerrado);
    }
}
