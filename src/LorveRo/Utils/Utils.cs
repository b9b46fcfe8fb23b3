// The namespace LorveRo.Utils is imported by Main.cs and Scene1GameStart.cs; nothing in it is used yet.
namespace LorveRo.Utils
{
}
