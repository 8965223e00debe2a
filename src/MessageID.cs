// The ids of what the client sends on the long connection
// (each the id of the server's reply less one).
public enum MessageID
{
    JionRoom = 11,
    Heat = 15,
    CreateGame = 20,
    JionGame = 22,
    QuitGame = 24,
    DeleGame = 26,
    DeleGameState = 28,
    ReStartGame = 36,
    Tuoguan = 42,
    DizhuInfo = 46,
    SendCard = 51,
    Talk = 57,
    Record = 90,
    LookVD = 92
}
