/*
 * Turns a numeric state code reported by the entrance controller into a German status text
 * followed by the code in parentheses. The state codes fall into groups: module and configuration
 * status, transponder and PIN access results, digital outputs, digital inputs, controller
 * availability, and alarm inputs. Most groups are split across two number ranges, a low one for
 * the first six channels and a high one starting at 120, 160 or 220 for the rest. The lookup is a
 * stateless switch, so the method can be called from any thread, and codes without a text still
 * produce a result rather than failing.
 */
using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Maps the states of the entrance controller to messages
    /// </summary>
    public class EntranceState
    {
        /// <summary>
        /// Evaluates the state which results from an entrance request. All possible codes are mapped to a text representation.
        /// </summary>
        /// <param name="stateCode">the state code</param>
        /// <returns>the message followed by the state code</returns>
        public static string EvaluateStateMessage(int stateCode)
        {
            // The lookup is kept in a local delegate so that every case can simply return its
            // text, and the single formatting step on the final line then applies to every
            // outcome, including the unknown-code fallback. The delegate captures no outer
            // variables and depends only on its argument, so the same code always yields the same
            // text.
            Func<int, string> evaluateState = state =>
                {
                    // The case labels are constants and the compiler rejects duplicates, so each
                    // code maps to at most one text and the order in which the groups are listed
                    // has no effect on the result. The codes are not contiguous: gaps such as 1,
                    // 2, 12 to 19, 37 to 39, 58, 59, 72 to 79, 86 to 99, 104 to 119, 150 to 159
                    // and 212 to 219 have no case and fall through to the default.
                    switch (state)
                    {
                        // Codes 0 and 3 to 11 describe the module itself. The texts cover whether
                        // it was found on the bus and in the list, wrong encryption or login
                        // password, wrong reader type, configuration errors, and whether the
                        // communication key was changed.
                        case 0: return "Modul erkannt, alles OK.";
                        case 3: return "Modul in der Liste nicht definiert, aber im Bus gefunden.";
                        case 4: return "Modul in der Liste, aber nicht im Bus gefunden.";
                        case 5: return "Falsches Verschlüsselungspasswort.";
                        case 6: return "Login-Passwort falsch.";
                        case 7: return "Lesertyp (Mifare, Legic, Unique, etc.) falsch.";
                        case 8: return "Fehler beim Konfigurieren des Moduls.";
                        case 9: return "Modul weder im Bus noch in der Liste gefunden.";
                        case 10: return "Der Kommunikationsschlüssel für das PHG-Crypt-Protokoll wurde geändert.";
                        case 11: return "Der Kommunikationsschlüssel für das PHG-Crypt-Protokoll wurde nicht geändert.";
                        // Codes 20 to 36 are results of an identification attempt. Several of them
                        // grant access: 20 (badge), 29 (PIN), 30 (master PIN), 32 (master badge)
                        // and 33 (PIN-only entry). Others report denial reasons: not listed,
                        // blocked, validity period, room, or time range. The rest report waiting
                        // for or timing out on PIN entry.
                        case 20: return "Ausweis korrekt, Zutritt gestattet.";
                        case 21: return "Ausweis nicht in der Liste.";
                        case 22: return "Ausweis gesperrt.";
                        case 23: return "Gültigkeitszeitraum passt nicht.";
                        case 24: return "Keinen passenden Raum gefunden.";
                        case 25: return "Anmeldung außerhalb des Zeitbereichs.";
                        case 26: return "Warte auf eine Pin-Eingabe.";
                        case 27: return "Pin falsch.";
                        case 28: return "Bedrohungcode wurde eingegeben.";
                        case 29: return "Die PIN ist korrekt, Zutritt gestattet.";
                        case 30: return "Die Master-PIN wurde eingegeben, Zutritt gestattet.";
                        case 31: return "PIN-Timeout wurde erreicht.";
                        case 32: return "Master-Ausweis korrekt, Zutritt gestattet.";
                        case 33: return "NUR-PIN-Eingabe ist korrekt, Zutritt gestattet.";
                        case 34: return "Online-TP.";
                        case 35: return "Online-PIN.";
                        case 36: return "Schließung durchgeführt";
                        // Digital outputs 1 to 6 use three consecutive codes each, starting at 40.
                        // The code for output n is 40 + 3(n-1) for Low, one more for HIGH, and two
                        // more for HIGH during ELAPSE. For example, output 2 gives 43, 44 and 45,
                        // and output 6 gives 55, 56 and 57.
                        case 40: return "Digitaler Ausgang 1 ist Low (Aus).";
                        case 41: return "Digitaler Ausgang 1 auf HIGH.(An).";
                        case 42: return "Digitaler Ausgang 1 für die Dauer ELAPSE auf HIGH.";
                        case 43: return "Digitaler Ausgang 2 ist Low (Aus).";
                        case 44: return "Digitaler Ausgang 2 auf HIGH.(An).";
                        case 45: return "Digitaler Ausgang 2 für die Dauer ELAPSE auf HIGH.";
                        case 46: return "Digitaler Ausgang 3 ist Low (Aus).";
                        case 47: return "Digitaler Ausgang 3 auf HIGH.(An).";
                        case 48: return "Digitaler Ausgang 3 für die Dauer ELAPSE auf HIGH.";
                        case 49: return "Digitaler Ausgang 4 ist Low (Aus).";
                        case 50: return "Digitaler Ausgang 4 auf HIGH.(An).";
                        case 51: return "Digitaler Ausgang 4 für die Dauer ELAPSE auf HIGH.";
                        case 52: return "Digitaler Ausgang 5 ist Low (Aus).";
                        case 53: return "Digitaler Ausgang 5 auf HIGH.(An).";
                        case 54: return "Digitaler Ausgang 5 für die Dauer ELAPSE auf HIGH.";
                        case 55: return "Digitaler Ausgang 6 ist Low (Aus).";
                        case 56: return "Digitaler Ausgang 6 auf HIGH.(An).";
                        case 57: return "Digitaler Ausgang 6 für die Dauer ELAPSE auf HIGH";
                        // Digital outputs 7 to 16 repeat the same triple pattern, starting at 120:
                        // Low is 120 + 3(n-7). For example, output 10 gives 129, 130 and 131, and
                        // output 16 ends the range at 147, 148 and 149.
                        case 120: return "Digitaler Ausgang 7 ist Low (Aus).";
                        case 121: return "Digitaler Ausgang 7 auf HIGH.(An).";
                        case 122: return "Digitaler Ausgang 7 für die Dauer ELAPSE auf HIGH.";
                        case 123: return "Digitaler Ausgang 8 ist Low (Aus).";
                        case 124: return "Digitaler Ausgang 8 auf HIGH.(An).";
                        case 125: return "Digitaler Ausgang 8 für die Dauer ELAPSE auf HIGH.";
                        case 126: return "Digitaler Ausgang 9 ist Low (Aus).";
                        case 127: return "Digitaler Ausgang 9 auf HIGH.(An).";
                        case 128: return "Digitaler Ausgang 9 für die Dauer ELAPSE auf HIGH.";
                        case 129: return "Digitaler Ausgang 10 ist Low (Aus).";
                        case 130: return "Digitaler Ausgang 10 auf HIGH.(An).";
                        case 131: return "Digitaler Ausgang 10 für die Dauer ELAPSE auf HIGH.";
                        case 132: return "Digitaler Ausgang 11 ist Low (Aus).";
                        case 133: return "Digitaler Ausgang 11 auf HIGH.(An).";
                        case 134: return "Digitaler Ausgang 11 für die Dauer ELAPSE auf HIGH.";
                        case 135: return "Digitaler Ausgang 12 ist Low (Aus).";
                        case 136: return "Digitaler Ausgang 12 auf HIGH.(An).";
                        case 137: return "Digitaler Ausgang 12 für die Dauer ELAPSE auf HIGH.";
                        case 138: return "Digitaler Ausgang 13 ist Low (Aus).";
                        case 139: return "Digitaler Ausgang 13 auf HIGH.(An).";
                        case 140: return "Digitaler Ausgang 13 für die Dauer ELAPSE auf HIGH.";
                        case 141: return "Digitaler Ausgang 14 ist Low (Aus).";
                        case 142: return "Digitaler Ausgang 14 auf HIGH.(An).";
                        case 143: return "Digitaler Ausgang 14 für die Dauer ELAPSE auf HIGH.";
                        case 144: return "Digitaler Ausgang 15 ist Low (Aus).";
                        case 145: return "Digitaler Ausgang 15 auf HIGH.(An).";
                        case 146: return "Digitaler Ausgang 15 für die Dauer ELAPSE auf HIGH.";
                        case 147: return "Digitaler Ausgang 16 ist Low (Aus).";
                        case 148: return "Digitaler Ausgang 16 auf HIGH.(An).";
                        case 149: return "Digitaler Ausgang 16 für die Dauer ELAPSE auf HIGH.";
                        // Digital inputs 1 to 6 use two codes each, starting at 60. Master Low is
                        // 60 + 2(n-1) and Master High is one more, so input 3 gives 64 and 65, and
                        // input 6 gives 70 and 71.
                        case 60: return "Digi. Eingang1 Master Low";
                        case 61: return "Digi. Eingang1 Master High";
                        case 62: return "Digi. Eingang2 Master Low";
                        case 63: return "Digi. Eingang2 Master High";
                        case 64: return "Digi. Eingang3 Master Low";
                        case 65: return "Digi. Eingang3 Master High";
                        case 66: return "Digi. Eingang4 Master Low";
                        case 67: return "Digi. Eingang4 Master High";
                        case 68: return "Digi. Eingang5 Master Low";
                        case 69: return "Digi. Eingang5 Master High";
                        case 70: return "Digi. Eingang6 Master Low";
                        case 71: return "Digi. Eingang6 Master High";
                        // Digital inputs 7 to 32 continue the Low/High pairs from 160: Low is 160
                        // + 2(n-7). For example, input 20 gives 186 and 187, and input 32 ends at
                        // 210 and 211.
                        case 160: return "Digi. Eingang7 Master Low";
                        case 161: return "Digi. Eingang7 Master High";
                        case 162: return "Digi. Eingang8 Master Low";
                        case 163: return "Digi. Eingang8 Master High";
                        case 164: return "Digi. Eingang9 Master Low";
                        case 165: return "Digi. Eingang9 Master High";
                        case 166: return "Digi. Eingang10 Master Low";
                        case 167: return "Digi. Eingang10 Master High";
                        case 168: return "Digi. Eingang11 Master Low";
                        case 169: return "Digi. Eingang11 Master High";
                        case 170: return "Digi. Eingang12 Master Low";
                        case 171: return "Digi. Eingang12 Master High";
                        case 172: return "Digi. Eingang13 Master Low";
                        case 173: return "Digi. Eingang13 Master High";
                        case 174: return "Digi. Eingang14 Master Low";
                        case 175: return "Digi. Eingang14 Master High";
                        case 176: return "Digi. Eingang15 Master Low";
                        case 177: return "Digi. Eingang15 Master High";
                        case 178: return "Digi. Eingang16 Master Low";
                        case 179: return "Digi. Eingang16 Master High";
                        case 180: return "Digi. Eingang17 Master Low";
                        case 181: return "Digi. Eingang17 Master High";
                        case 182: return "Digi. Eingang18 Master Low";
                        case 183: return "Digi. Eingang18 Master High";
                        case 184: return "Digi. Eingang19 Master Low";
                        case 185: return "Digi. Eingang19 Master High";
                        case 186: return "Digi. Eingang20 Master Low";
                        case 187: return "Digi. Eingang20 Master High";
                        case 188: return "Digi. Eingang21 Master Low";
                        case 189: return "Digi. Eingang21 Master High";
                        case 190: return "Digi. Eingang22 Master Low";
                        case 191: return "Digi. Eingang22 Master High";
                        case 192: return "Digi. Eingang23 Master Low";
                        case 193: return "Digi. Eingang23 Master High";
                        case 194: return "Digi. Eingang24 Master Low";
                        case 195: return "Digi. Eingang24 Master High";
                        case 196: return "Digi. Eingang25 Master Low";
                        case 197: return "Digi. Eingang25 Master High";
                        case 198: return "Digi. Eingang26 Master Low";
                        case 199: return "Digi. Eingang26 Master High";
                        case 200: return "Digi. Eingang27 Master Low";
                        case 201: return "Digi. Eingang27 Master High";
                        case 202: return "Digi. Eingang28 Master Low";
                        case 203: return "Digi. Eingang28 Master High";
                        case 204: return "Digi. Eingang29 Master Low";
                        case 205: return "Digi. Eingang29 Master High";
                        case 206: return "Digi. Eingang30 Master Low";
                        case 207: return "Digi. Eingang30 Master High";
                        case 208: return "Digi. Eingang31 Master Low";
                        case 209: return "Digi. Eingang31 Master High";
                        case 210: return "Digi. Eingang32 Master Low";
                        case 211: return "Digi. Eingang32 Master High";
                        // Codes 100 to 103 report the controller's own condition rather than a
                        // module or channel: deactivated, currently unable to process the request,
                        // waiting for its lists, or a bus type that differs from the setup.
                        case 100: return "Die ZK ist deaktiviert.";
                        case 101: return "Die ZK kann z.Zt. die Anfrage nicht bearbeiten.";
                        case 102: return "Die ZK benötigt die Listen.";
                        case 103: return "Der Bus-Typ (Ralnevo, PHG, etc.) passt nicht zu dem im Setup eingestellten";
                        // Alarm inputs 1 to 6 use one code each, 79 + n, so alarm input 1 is 80
                        // and alarm input 6 is 85.
                        case 80: return "Alarm Eingang 1";
                        case 81: return "Alarm Eingang 2";
                        case 82: return "Alarm Eingang 3";
                        case 83: return "Alarm Eingang 4";
                        case 84: return "Alarm Eingang 5";
                        case 85: return "Alarm Eingang 6";
                        // Alarm inputs 7 to 32 use one code each, 213 + n. For example, alarm
                        // input 7 is 220, alarm input 20 is 233, and alarm input 32 is 245.
                        case 220: return "Alarm Eingang 7";
                        case 221: return "Alarm Eingang 8";
                        case 222: return "Alarm Eingang 9";
                        case 223: return "Alarm Eingang 10";
                        case 224: return "Alarm Eingang 11";
                        case 225: return "Alarm Eingang 12";
                        case 226: return "Alarm Eingang 13";
                        case 227: return "Alarm Eingang 14";
                        case 228: return "Alarm Eingang 15";
                        case 229: return "Alarm Eingang 16";
                        case 230: return "Alarm Eingang 17";
                        case 231: return "Alarm Eingang 18";
                        case 232: return "Alarm Eingang 19";
                        case 233: return "Alarm Eingang 20";
                        case 234: return "Alarm Eingang 21";
                        case 235: return "Alarm Eingang 22";
                        case 236: return "Alarm Eingang 23";
                        case 237: return "Alarm Eingang 24";
                        case 238: return "Alarm Eingang 25";
                        case 239: return "Alarm Eingang 26";
                        case 240: return "Alarm Eingang 27";
                        case 241: return "Alarm Eingang 28";
                        case 242: return "Alarm Eingang 29";
                        case 243: return "Alarm Eingang 30";
                        case 244: return "Alarm Eingang 31";
                        case 245: return "Alarm Eingang 32";
                        // Any code without a case, including negative numbers and the gaps between
                        // the ranges, yields an empty text instead of an exception, so callers
                        // always receive a string.
                        default: return "";
                    }
                };

            // The code is appended after the text, so a code without a text stays identifiable.
            // For example, 22 gives "Ausweis gesperrt. (22)", while an unknown 12 gives " (12)"
            // with a leading space.
            return string.Format("{0} ({1})", evaluateState(stateCode), stateCode);
        }
    }
}
