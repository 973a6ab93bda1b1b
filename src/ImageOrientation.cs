/// <summary>Also the child index of a frame's or panel's landscape and portrait layouts.</summary>
public enum ImageOrientation
{
    landscape = 0,
    portait = 1
}
