#!/usr/bin/env python3
"""Writes the placeholder effects colorchange.xnb and intro.xnb beside this script.

mgcb can't compile .fx here (MGFXC0001), so this writes what it would: a MonoGame effect
(MGFX version 11, OpenGL profile) wrapped in an XNB for EffectReader; Content.mgcb copies them.
Each effect has one technique with one pass holding only a GLSL pixel shader: SpriteBatch's
own vertex shader (varyings vFrontColor, vTexCoord0) feeds it. It draws the texture unchanged
but keeps its float parameter in use, so Parameters[name] exists and is uploaded each frame.
Run: python3 gen_effects.py
"""
import os
import struct
import zlib

PIXEL_SHADER = """#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform vec4 ps_uniforms_vec4[1];
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
	vec4 color = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
	gl_FragColor = color * step(-1.0e30, ps_uniforms_vec4[0].x);
}
"""


def i32(v):
    return struct.pack('<i', v)


def string(text):
    """A .NET BinaryWriter string: 7-bit encoded byte length, then UTF-8."""
    data, n, prefix = text.encode(), len(text.encode()), bytearray()
    while n >= 0x80:
        prefix.append(n & 0x7F | 0x80)
        n >>= 7
    return bytes(prefix) + bytes([n]) + data


def mgfx(name, param):
    code = PIXEL_SHADER.encode()
    body = b''.join([
        # constant buffers: ps_uniforms_vec4, 16 bytes, parameter 0 at offset 0
        i32(1), string('ps_uniforms_vec4'), struct.pack('<hiiH', 16, 1, 0, 0),
        # shaders: one pixel shader (not vertex, source file, entry point, GLSL)
        i32(1), b'\0', string(name + '.fx'), string('PixelShaderFunction'), i32(len(code)), code,
        # its sampler: 2D, texture slot 0, sampler slot 0, no state, GLSL name, parameter 1
        b'\1\0\0\0\0', string('ps_s0'), b'\1',
        b'\1\0',  # constant buffers used: [0]
        b'\0',    # vertex attributes: none
        # parameters: class, type, name, semantic, annotations, rows, columns, elements, members, data
        i32(2),
        b'\0\3', string(param), string(''), i32(0), b'\1\1', i32(0), i32(0), struct.pack('<f', 0.0),
        b'\3\7', string('Texture'), string(''), i32(0), b'\0\0', i32(0), i32(0),
        # techniques: name, annotations, passes (name, annotations, vertex -1, pixel 0, no states)
        i32(1), string('Technique1'), i32(0),
        i32(1), string('Pass1'), i32(0), i32(-1), i32(0), b'\0\0\0',
        b'MGFX',
    ])
    # The effect key indexes MonoGame's effect cache: it must differ between effects.
    key = zlib.crc32(name.encode() + body) - (1 << 31)
    return b'MGFX' + bytes([11, 0]) + i32(key) + body


def xnb(payload):
    reader = string('Microsoft.Xna.Framework.Content.EffectReader')
    # 1 type reader (version 0), 0 shared resources, object of reader 1: int32 size + MGFX
    content = b'\1' + reader + i32(0) + b'\0' + b'\1' + i32(len(payload)) + payload
    # 'd' = DesktopGL, XNB version 5, flags 0 (Reach, uncompressed), total file size
    return b'XNBd' + bytes([5, 0]) + i32(10 + len(content)) + content


if __name__ == '__main__':
    here = os.path.dirname(os.path.abspath(__file__))
    for name, param in (('colorchange', 'weight'), ('intro', 'current')):
        with open(os.path.join(here, name + '.xnb'), 'wb') as f:
            f.write(xnb(mgfx(name, param)))
