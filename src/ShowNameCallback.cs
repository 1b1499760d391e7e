// Called when the boss name banner is done.
public delegate void ShowNameCallback();
