// Stand-in for MonoGame's effect compiler (mgfxc needs Wine and Windows DLLs, which cannot run
// here). It writes Effects/CartoonEffect.xnb and Effects/PostprocessEffect.xnb for DesktopGL
// directly, as MGFX version 10 blobs holding plain GLSL: textured geometry for the Toon
// technique and a pass-through post-process for EdgeDetectColorSketch, with every parameter the
// game sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace EffectWriter
{
    static class Program
    {
        const string PosFixup =
            "gl_Position.y = gl_Position.y * posFixup.y;\n" +
            "gl_Position.xy += posFixup.zw * gl_Position.ww;\n" +
            "gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n";

        const string ToonVertex =
            "uniform vec4 vs_uniforms_vec4[12];\n" +
            "uniform vec4 posFixup;\n" +
            "attribute vec4 vs_v0;\n" +
            "attribute vec4 vs_v1;\n" +
            "varying vec4 vTexCoord0;\n" +
            "vec4 mul(vec4 v, int m) { return vec4(dot(v, vs_uniforms_vec4[m]), dot(v, vs_uniforms_vec4[m + 1]), dot(v, vs_uniforms_vec4[m + 2]), dot(v, vs_uniforms_vec4[m + 3])); }\n" +
            "void main() {\n" +
            "gl_Position = mul(mul(mul(vs_v0, 0), 4), 8);\n" +
            "vTexCoord0 = vs_v1;\n" +
            PosFixup +
            "}\n";

        const string ToonPixel =
            "uniform vec4 ps_uniforms_vec4[1];\n" +
            "uniform sampler2D ps_s0;\n" +
            "varying vec4 vTexCoord0;\n" +
            "void main() {\n" +
            "gl_FragColor = mix(vec4(1.0), texture2D(ps_s0, vTexCoord0.xy), step(0.5, ps_uniforms_vec4[0].x));\n" +
            "}\n";

        const string PostprocessPixel =
            "uniform sampler2D ps_s0;\n" +
            "varying vec4 vTexCoord0;\n" +
            "void main() {\n" +
            "gl_FragColor = texture2D(ps_s0, vTexCoord0.xy);\n" +
            "}\n";

        // parameter classes and types of the MGFX format
        const byte Scalar = 0, Vector = 1, Matrix = 2, Object = 3;
        const byte Bool = 1, Single = 3, Texture2D = 7;

        static void Main(string[] args)
        {
            string directory = args.Length > 0 ? args[0] : "Effects";
            Directory.CreateDirectory(directory);
            File.WriteAllBytes(Path.Combine(directory, "CartoonEffect.xnb"), Xnb(Cartoon()));
            File.WriteAllBytes(Path.Combine(directory, "PostprocessEffect.xnb"), Xnb(Postprocess()));
        }

        static byte[] Cartoon()
        {
            return Mgfx(1, w =>
            {
                // constant buffers: the three matrices for the vertex stage, TextureEnabled for the pixel stage
                w.Write(2);
                ConstantBuffer(w, "vs_uniforms_vec4", 192, (0, 0), (1, 64), (2, 128));
                ConstantBuffer(w, "ps_uniforms_vec4", 16, (3, 0));

                w.Write(2);
                Shader(w, true, ToonVertex, null, 0, new[] { ("vs_v0", 0), ("vs_v1", 2) });
                Shader(w, false, ToonPixel, ("ps_s0", 4), 1, new (string, int)[0]);

                w.Write(5);
                Parameter(w, Matrix, Single, "World", 4, 4);
                Parameter(w, Matrix, Single, "View", 4, 4);
                Parameter(w, Matrix, Single, "Projection", 4, 4);
                Parameter(w, Scalar, Bool, "TextureEnabled", 1, 1);
                Parameter(w, Object, Texture2D, "Texture", 0, 0);

                Technique(w, "Toon", 0, 1);
            });
        }

        static byte[] Postprocess()
        {
            return Mgfx(2, w =>
            {
                w.Write(0);

                w.Write(1);
                Shader(w, false, PostprocessPixel, ("ps_s0", 5), -1, new (string, int)[0]);

                w.Write(6);
                Parameter(w, Scalar, Single, "SketchThreshold", 1, 1);
                Parameter(w, Scalar, Single, "SketchBrightness", 1, 1);
                Parameter(w, Scalar, Single, "EdgeWidth", 1, 1);
                Parameter(w, Scalar, Single, "EdgeIntensity", 1, 1);
                Parameter(w, Vector, Single, "ScreenResolution", 1, 2);
                Parameter(w, Object, Texture2D, "SketchTexture", 0, 0);

                // pixel shader only: SpriteBatch's own vertex shader stays in place
                Technique(w, "EdgeDetectColorSketch", -1, 0);
            });
        }

        static byte[] Mgfx(int key, Action<BinaryWriter> body)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write("MGFX".ToCharArray());
            w.Write((byte)10);
            w.Write((byte)0);
            w.Write(key);
            body(w);
            w.Write("MGFX".ToCharArray());
            return stream.ToArray();
        }

        static void ConstantBuffer(BinaryWriter w, string name, short size, params (int parameter, ushort offset)[] members)
        {
            w.Write(name);
            w.Write(size);
            w.Write(members.Length);
            foreach ((int parameter, ushort offset) in members)
            {
                w.Write(parameter);
                w.Write(offset);
            }
        }

        static void Shader(BinaryWriter w, bool isVertexShader, string glsl, (string name, byte parameter)? sampler,
            int constantBuffer, (string name, int usage)[] attributes)
        {
            w.Write(isVertexShader);
            w.Write(glsl.Length);
            w.Write(System.Text.Encoding.ASCII.GetBytes(glsl));

            w.Write((byte)(sampler.HasValue ? 1 : 0));
            if (sampler.HasValue)
            {
                w.Write((byte)0);      // 2D
                w.Write((byte)0);      // texture slot
                w.Write((byte)0);      // sampler slot
                w.Write(false);        // no sampler state of its own
                w.Write(sampler.Value.name);
                w.Write(sampler.Value.parameter);
            }

            w.Write((byte)(constantBuffer >= 0 ? 1 : 0));
            if (constantBuffer >= 0)
                w.Write((byte)constantBuffer);

            w.Write((byte)attributes.Length);
            foreach ((string name, int usage) in attributes)
            {
                w.Write(name);
                w.Write((byte)usage);
                w.Write((byte)0);
                w.Write((short)0);
            }
        }

        static void Parameter(BinaryWriter w, byte parameterClass, byte type, string name, byte rows, byte columns)
        {
            w.Write(parameterClass);
            w.Write(type);
            w.Write(name);
            w.Write("");
            w.Write(0);
            w.Write(rows);
            w.Write(columns);
            w.Write(0);
            w.Write(0);
            // Bool and Single parameters get zero for every element, whatever the effect source
            // declares. mgfxc writes the initial values declared in the effect instead.
            if (type == Bool || type == Single)
            {
                for (int i = 0; i < rows * columns; i++)
                    w.Write(0f);
            }
        }

        static void Technique(BinaryWriter w, string name, int vertexShader, int pixelShader)
        {
            w.Write(1);
            w.Write(name);
            w.Write(0);
            w.Write(1);
            w.Write("P0");
            w.Write(0);
            w.Write(vertexShader);
            w.Write(pixelShader);
            w.Write(false);
            w.Write(false);
            w.Write(false);
        }

        static byte[] Xnb(byte[] mgfx)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            w.Write7BitEncodedInt(1);
            w.Write("Microsoft.Xna.Framework.Content.EffectReader");
            w.Write(0);
            w.Write7BitEncodedInt(0);
            w.Write7BitEncodedInt(1);
            w.Write(mgfx.Length);
            w.Write(mgfx);

            MemoryStream file = new MemoryStream();
            BinaryWriter f = new BinaryWriter(file);
            f.Write("XNBd".ToCharArray());
            f.Write((byte)5);
            f.Write((byte)0);
            f.Write((int)(10 + body.Length));
            f.Write(body.ToArray());
            return file.ToArray();
        }
    }
}
