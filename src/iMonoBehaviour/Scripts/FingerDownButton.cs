// A button the views only listen to for the finger going down on it (onFingerDown), e.g. to start dragging.
public class FingerDownButton : Button { }
