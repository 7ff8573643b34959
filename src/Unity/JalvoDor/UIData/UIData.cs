// The namespace the menu scripts name with `using`; nothing in it is used.
namespace Unity.JalvoDor.UIData
{
}
