// The namespace Scene is imported by Wall.cs; nothing in it is used yet.
namespace Scene
{
}
