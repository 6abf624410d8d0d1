// Stand-in for the DarkTonic MasterAudio plug-in (a sound device): prints what would be heard.
using System;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static void PlaySound(string a_Sound) { Console.WriteLine("[sound] " + a_Sound); }
        public static void MuteGroup(string a_Group) { Console.WriteLine("[sound] mute " + a_Group); }
        public static void UnmuteGroup(string a_Group) { Console.WriteLine("[sound] unmute " + a_Group); }
    }
}
