// The namespace LorveRo.Unity is imported by Wall.cs; nothing in it is used yet.
namespace LorveRo.Unity
{
}
