/*
 * Defines the choices for mouse marker shapes, drawing tools, click animations and on-screen
 * placement.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace KeyMouseOverlay;

public enum MouseShape  { Circle, Square, Ring, SquareOutline, Diamond, Triangle, Crosshair }
public enum DrawTool { Pen, Rectangle, Ellipse, Arrow }
/// <summary>
/// None sits last, so the animations keep the values 0 to 7.
/// </summary>
public enum ClickAnimation { Ripple, Pulse, Burst, Confetti, Shockwave, Starburst, Bounce, CrossPop, None }
public enum ScreenPosition { TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight, Custom }
