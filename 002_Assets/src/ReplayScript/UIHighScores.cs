using ProtoBuf;
using HighScore.Models;
using P31RestKit;


public class UIHighScores
{
}
