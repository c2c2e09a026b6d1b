/*
 * Writes text to and clears the standard console; disconnect does nothing.
 */
using System;

public class CTerminal : CConsole {
	public virtual void write(string str) {
		System.Console.Write(str);
	}
	public virtual void writeline(string str) {
		System.Console.WriteLine(str);
	}
	public virtual void clear() {
		System.Console.Clear();
	}
		public virtual void disconnect() {
	}
}
