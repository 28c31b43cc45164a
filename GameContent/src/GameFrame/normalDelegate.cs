/*
 * A delegate type for callbacks that take no arguments and return nothing.
 */
namespace GameFrame
{
    public delegate void normalDelegate();
}
