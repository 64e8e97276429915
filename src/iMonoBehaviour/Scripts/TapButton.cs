// A button the views only listen to for taps (onTap).
public class TapButton : Button { }
