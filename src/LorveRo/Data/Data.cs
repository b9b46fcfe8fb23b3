// The namespace LorveRo.Data is imported by Scene1GameStart.cs; nothing in it is used yet.
namespace LorveRo.Data
{
}
