/*
 * Declares option sets for vector lines. CanvasState is internal and the others are public, and
 * Brightness lists Fog as 0.
 */
namespace Vectrosity {

public enum Brightness {Fog = 0, None = 1};

enum CanvasState {None, OnCanvas, OffCanvas};

public enum EndCap {Front, Both, Mirror, Back, None};

public enum Joins {Fill, Weld, None};

public enum LineType {Continuous, Discrete, Points};

public enum Visibility { Dynamic, Static, Always, None };

}
