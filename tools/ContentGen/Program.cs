using System.Text;

namespace ContentGen{
    /// <summary>
    /// Writes the placeholder content: usage <c>ContentGen &lt;placeholders.txt&gt; &lt;outputContentDir&gt; &lt;SoundManager.cs&gt;</c>.
    /// Every listed texture becomes a 1x1 opaque white Texture2D; FontNormal, the two effects Sprite3D loads and
    /// the XACT settings file are always written; each bank named by a cue line gets a .xwb with one short
    /// silent wave and a .xsb with one cue per listed name. Layouts: MonoGame 3.8.3's readers.
    /// </summary>
    public static class Program{
        /// <summary>The categories of the XACT settings file that SoundManager.init opens (cue lines index them).</summary>
        static readonly string[] Categories = { "Default", "Sound" };

        const string Readers = "Microsoft.Xna.Framework.Content.";

        public static int Main(string[] args){
            if(args.Length != 3){
                Console.Error.WriteLine("usage: ContentGen <placeholders.txt> <outputContentDir> <SoundManager.cs>");
                return 1;
            }
            // The settings file's name is taken from the path that SoundManager.init opens: "Content\\Audio\\<name>.xgs".
            string settingsFile = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(args[2]), @"Audio\\+(\w+\.xgs)").Groups[1].Value;
            string outDir = args[1];
            Directory.CreateDirectory(Path.Combine(outDir, "Audio"));
            var banks = new SortedDictionary<string, List<(string cue, int category)>>(StringComparer.Ordinal);
            int lineNo = 0;
            foreach(string raw in File.ReadAllLines(args[0])){
                lineNo++;
                string line = raw.Trim();
                if(line.Length == 0 || line.StartsWith("#")) continue;
                string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if(f[0] == "texture" && f.Length == 2){
                    Write(outDir, f[1] + ".xnb", Xnb(new[]{ Readers + "Texture2DReader" }, WhiteTexture));
                }else if(f[0] == "cue" && f.Length == 4 && Array.IndexOf(Categories, f[2]) >= 0){
                    if(!banks.TryGetValue(f[1], out var cues)) banks[f[1]] = cues = new();
                    if(!cues.Exists(c => c.cue == f[3])) cues.Add((f[3], Array.IndexOf(Categories, f[2])));
                }else{
                    Console.Error.WriteLine(args[0] + "(" + lineNo + "): not 'texture <name>' or 'cue <bank> <Sound|Default> <cue>': " + raw);
                    return 1;
                }
            }
            Write(outDir, "FontNormal.xnb", Font());
            Write(outDir, "SpriteBatchEffect.xnb", Effect("SpriteBatchEffect", 4, "", new[]{
                Float("ViewportSize", 1, 2, 0, -1), Float("TextureSize", 1, 2, 0, -1),
                Float("MatrixTransform", 4, 4, 1, 0), Texture("Texture") }));
            // Sprite3D.endPointSprite sends the alpha of color as 0, so only its rgb tints.
            Write(outDir, "PointSprites.xnb", Effect("PointSprites", 5, " * vec4(vs_uniforms_vec4[4].rgb, 1.0)", new[]{
                Texture("SpriteTexture"), Float("color", 1, 4, 1, 16 * 4), Float("WVPMatrix", 4, 4, 1, 0) }));
            Write(outDir, "Audio/" + settingsFile, Settings());
            foreach(var bank in banks){
                Write(outDir, "Audio/" + bank.Key + ".xwb", WaveBank(bank.Key));
                Write(outDir, "Audio/" + bank.Key + ".xsb", SoundBank(bank.Key, bank.Value));
            }
            return 0;
        }

        /// <summary>Writes a file only when its bytes change, so the output's time stamps stay put.</summary>
        static void Write(string dir, string name, byte[] bytes){
            string path = Path.Combine(dir, name);
            if(!File.Exists(path) || !File.ReadAllBytes(path).AsSpan().SequenceEqual(bytes)) File.WriteAllBytes(path, bytes);
        }

        static byte[] Bytes(Action<BinaryWriter> body){
            var ms = new MemoryStream();
            using(var w = new BinaryWriter(ms, Encoding.UTF8, true)) body(w);
            return ms.ToArray();
        }

        /*** XNB ***/

        /// <summary>Uncompressed XNB for DesktopGL: the reader table, no shared resources, the root object (reader 1).</summary>
        static byte[] Xnb(string[] readers, Action<BinaryWriter> payload){
            byte[] b = Bytes(w => {
                w.Write("XNBd"u8); w.Write((byte)5); w.Write((byte)0); w.Write(0);
                w.Write7BitEncodedInt(readers.Length);
                foreach(string r in readers){ w.Write(r); w.Write(0); }
                w.Write7BitEncodedInt(0);
                w.Write7BitEncodedInt(1);
                payload(w);
            });
            BitConverter.GetBytes(b.Length).CopyTo(b, 6);
            return b;
        }

        /// <summary>Texture2D payload: SurfaceFormat.Color, 1x1, one level, one white opaque pixel.</summary>
        static void WhiteTexture(BinaryWriter w){
            w.Write(0); w.Write(1); w.Write(1); w.Write(1);
            w.Write(4); w.Write(new byte[]{ 255, 255, 255, 255 });
        }

        /// <summary>
        /// SpriteFont over the 1x1 white texture: the 95 printable ASCII glyphs, each a 7x12 box (a space is
        /// empty) advancing 8 px on 16 px lines; '?' is the DefaultCharacter for every other character.
        /// </summary>
        static byte[] Font(){
            const int n = 95, advance = 8, lineSpacing = 16;
            return Xnb(new[]{
                Readers + "SpriteFontReader", Readers + "Texture2DReader",
                Readers + "ListReader`1[[Microsoft.Xna.Framework.Rectangle, MonoGame.Framework]]", Readers + "RectangleReader",
                Readers + "ListReader`1[[System.Char, System.Private.CoreLib]]", Readers + "CharReader",
                Readers + "ListReader`1[[Microsoft.Xna.Framework.Vector3, MonoGame.Framework]]", Readers + "Vector3Reader"
            }, w => {
                w.Write7BitEncodedInt(2); WhiteTexture(w);
                w.Write7BitEncodedInt(3); w.Write(n);
                for(int c = 32; c < 32 + n; c++) Rect(w, 0, 0, c == ' ' ? 0 : advance - 1, c == ' ' ? 0 : 12);
                w.Write7BitEncodedInt(3); w.Write(n);
                for(int c = 32; c < 32 + n; c++) Rect(w, 0, 2, advance, lineSpacing);
                w.Write7BitEncodedInt(5); w.Write(n);
                for(int c = 32; c < 32 + n; c++) w.Write((char)c);
                w.Write(lineSpacing);
                w.Write(0f);
                w.Write7BitEncodedInt(7); w.Write(n);
                for(int c = 0; c < n; c++){ w.Write(0f); w.Write((float)advance); w.Write(0f); }
                w.Write(true); w.Write('?');
            });
        }

        static void Rect(BinaryWriter w, int x, int y, int width, int height){
            w.Write(x); w.Write(y); w.Write(width); w.Write(height);
        }

        /*** Effects (MGFX v10, OpenGL profile, GLSL source as the shader "bytecode") ***/

        /// <summary>An effect parameter: class, type, rows, cols, initial floats, and its byte offset in the vertex constants (-1: none).</summary>
        record Param(string name, byte cls, byte type, byte rows, byte cols, float[] data, int offset);

        /// <summary>A float parameter; identity gives 1 on the diagonal (the default of a matrix or a tint); offset -1: not read by the shaders.</summary>
        static Param Float(string name, int rows, int cols, int identity, int offset){
            var data = new float[rows * cols];
            for(int i = 0; i < data.Length; i++) data[i] = (rows == 1 || i % (cols + 1) == 0) ? identity : 0;
            return new Param(name, (byte)(rows == 1 ? 1 : 2), 3, (byte)rows, (byte)cols, data, offset);
        }

        static Param Texture(string name){
            return new Param(name, 3, 7, 0, 0, null, -1);
        }

        /// <summary>
        /// One technique, one pass. The vertex shader takes POSITION0, COLOR0, TEXCOORD0 (VertexPositionColorTexture),
        /// multiplies the position by the matrix in vertex registers 0..3 and passes colour (times tint) and UV on;
        /// the pixel shader outputs texture x colour. The effect key is a hash of name and body, so effects never
        /// share MonoGame's effect cache entry.
        /// </summary>
        static byte[] Effect(string name, int registers, string tint, Param[] pars){
            string vs = "uniform vec4 vs_uniforms_vec4[" + registers + "];\nuniform vec4 posFixup;\n" +
                "attribute vec4 vs_v0;\nattribute vec4 vs_v1;\nattribute vec4 vs_v2;\n" +
                "varying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\n" +
                "void main()\n{\n" +
                "\tgl_Position = vec4(dot(vs_v0, vs_uniforms_vec4[0]), dot(vs_v0, vs_uniforms_vec4[1]), dot(vs_v0, vs_uniforms_vec4[2]), dot(vs_v0, vs_uniforms_vec4[3]));\n" +
                "\tvFrontColor = vs_v1" + tint + ";\n\tvTexCoord0 = vs_v2;\n" +
                "\tgl_Position.y = gl_Position.y * posFixup.y;\n" +
                "\tgl_Position.xy += posFixup.zw * gl_Position.ww;\n" +
                "\tgl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n}\n";
            string ps = "uniform sampler2D ps_s0;\nvarying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\n" +
                "void main()\n{\n\tgl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;\n}\n";
            int texParam = Array.FindIndex(pars, p => p.cls == 3);
            var constants = pars.Select((p, i) => (p, i)).Where(t => t.p.offset >= 0).ToArray();

            byte[] body = Bytes(w => {
                w.Write(1);
                w.Write("vs_uniforms_vec4"); w.Write((short)(16 * registers));
                w.Write(constants.Length);
                foreach(var (p, i) in constants){ w.Write(i); w.Write((ushort)p.offset); }

                w.Write(2);
                w.Write(true); w.Write(vs.Length); w.Write(Encoding.ASCII.GetBytes(vs));
                w.Write((byte)0);
                w.Write((byte)1); w.Write((byte)0);
                w.Write((byte)3);
                for(byte usage = 0; usage < 3; usage++){
                    w.Write("vs_v" + usage); w.Write(usage); w.Write((byte)0); w.Write((short)usage);
                }
                w.Write(false); w.Write(ps.Length); w.Write(Encoding.ASCII.GetBytes(ps));
                w.Write((byte)1);
                w.Write((byte)0); w.Write((byte)0); w.Write((byte)0); w.Write(false); w.Write("ps_s0"); w.Write((byte)texParam);
                w.Write((byte)0);
                w.Write((byte)0);

                w.Write(pars.Length);
                foreach(Param p in pars){
                    w.Write(p.cls); w.Write(p.type); w.Write(p.name); w.Write(""); w.Write(0);
                    w.Write(p.rows); w.Write(p.cols); w.Write(0); w.Write(0);
                    // MGFX stores matrices transposed (column by column).
                    for(int i = 0; p.data != null && i < p.data.Length; i++) w.Write(p.data[(i % p.rows) * p.cols + i / p.rows]);
                }

                w.Write(1);
                w.Write("Technique1"); w.Write(0); w.Write(1);
                w.Write("Pass1"); w.Write(0); w.Write(0); w.Write(1);
                w.Write(false); w.Write(false); w.Write(false);
            });
            byte[] mgfx = Bytes(w => {
                w.Write("MGFX"u8); w.Write((byte)10); w.Write((byte)0);
                w.Write(Fnv(Encoding.UTF8.GetBytes(name).Concat(body)));
                w.Write(body);
                w.Write("MGFX"u8);
            });
            return Xnb(new[]{ Readers + "EffectReader" }, w => { w.Write(mgfx.Length); w.Write(mgfx); });
        }

        static int Fnv(IEnumerable<byte> data){
            uint h = 2166136261;
            foreach(byte b in data) h = (h ^ b) * 16777619;
            return (int)h;
        }

        /*** XACT ***/

        /// <summary>Global settings (.xgs v42): the categories, 0 dB, no limits, no variables.</summary>
        static byte[] Settings(){
            const int header = 77;
            byte[] names = Encoding.ASCII.GetBytes(string.Concat(Categories.Select(c => c + "\0")));
            int namesOffset = header + 10 * Categories.Length, end = namesOffset + names.Length;
            return Bytes(w => {
                w.Write("XGSF"u8); w.Write((ushort)46); w.Write((ushort)42);
                w.Write((ushort)0); w.Write(0); w.Write(0); w.Write((byte)1);
                w.Write((ushort)Categories.Length); w.Write((ushort)0);
                w.Write((ushort)0x16); w.Write((ushort)0x16);
                w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0);
                w.Write(header); w.Write(end);
                w.Write(0); w.Write(0); w.Write(0); w.Write(0);
                w.Write(namesOffset); w.Write(end);
                w.Write(0); w.Write(0); w.Write(0);
                foreach(string c in Categories){
                    w.Write((byte)0xFF); w.Write((ushort)0); w.Write((ushort)0); w.Write((byte)0);
                    w.Write((ushort)0xFFFF); w.Write((byte)0xB4); w.Write((byte)2);
                }
                w.Write(names);
            });
        }

        static byte[] Name64(string name){
            byte[] b = new byte[64];
            Encoding.ASCII.GetBytes(name).CopyTo(b, 0);
            return b;
        }

        /// <summary>In-memory wave bank (.xwb v46): one wave of 50 ms of silence, 16-bit mono PCM at 22050 Hz.</summary>
        static byte[] WaveBank(string bank){
            const int dataOffset = 52, entryOffset = dataOffset + 84, waveOffset = entryOffset + 24, waveLength = 2204;
            return Bytes(w => {
                w.Write("WBND"u8); w.Write(46); w.Write(44);
                w.Write(dataOffset); w.Write(84);
                w.Write(entryOffset); w.Write(24);
                w.Write(0); w.Write(0); w.Write(0); w.Write(0);
                w.Write(waveOffset); w.Write(waveLength);
                w.Write(0); w.Write(1); w.Write(Name64(bank)); w.Write(24); w.Write(64); w.Write(2048);
                w.Write(0); w.Write(0u | 1 << 2 | 22050 << 5 | 2 << 23 | 1u << 31);
                w.Write(0); w.Write(waveLength); w.Write(0); w.Write(0);
                w.Write(new byte[waveLength]);
            });
        }

        /// <summary>Sound bank (.xsb v43): one simple cue per name, each a simple sound of wave 0 in its category.</summary>
        static byte[] SoundBank(string bank, List<(string cue, int category)> cues){
            const int header = 74;
            int n = cues.Count;
            byte[] names = Encoding.ASCII.GetBytes(string.Concat(cues.Select(c => c.cue + "\0")));
            int bankNames = header + 5 * n, cueNames = bankNames + 64, sounds = cueNames + names.Length;
            return Bytes(w => {
                w.Write("SDBK"u8); w.Write((ushort)46); w.Write((ushort)43);
                w.Write((ushort)0); w.Write(0); w.Write(0); w.Write((byte)1);
                w.Write((ushort)n); w.Write((ushort)0); w.Write((ushort)0xFFFF); w.Write((ushort)n);
                w.Write((byte)1); w.Write((ushort)n); w.Write((ushort)names.Length); w.Write((ushort)0);
                w.Write(header); w.Write(-1); w.Write(cueNames);
                w.Write(-1); w.Write(-1); w.Write(-1);
                w.Write(bankNames); w.Write(-1); w.Write(-1); w.Write(sounds);
                for(int i = 0; i < n; i++){ w.Write((byte)0); w.Write(sounds + 12 * i); }
                w.Write(Name64(bank));
                w.Write(names);
                foreach(var c in cues){
                    w.Write((byte)0); w.Write((ushort)c.category); w.Write((byte)0xB4); w.Write((short)0);
                    w.Write((byte)0); w.Write((ushort)0); w.Write((ushort)0); w.Write((byte)0);
                }
            });
        }
    }
}
