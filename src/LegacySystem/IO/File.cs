/*
 * Declares an empty class holding only a public parameterless constructor.
 */
using System;
using System.IO;

namespace LegacySystem.IO{
	public class File : System.Object{
		
		public File(){
			
		}
	}
}
