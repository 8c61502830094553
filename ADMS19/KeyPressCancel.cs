/*
 * Restricts what can be typed into WinForms text boxes through static KeyPress handlers that
 * cancel a key by setting e.Handled. A static constructor parses the tab-separated table below
 * once into six dictionaries, one per input field kind, each mapping a code point to a bool.
 * txt_Base_KeyPress reads a dictionary, cancels the key and inserts the accepted characters into
 * the TextBox itself. The per-field handlers only choose a dictionary and conversion flags. The
 * remaining handlers test ranges or mojiConvert predicates and leave accepted keys to the
 * control's own handling, sometimes rewriting e.KeyChar first. Three handlers cap the text at 16
 * Shift_JIS bytes, with half-width sound marks not counted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

namespace ADMS19
{
    public class KeyPressCancel
    {
        /// <summary>
        /// 文字コード、Unicodeの対応表
        /// </summary>
        private const string ENABLE_UNICODE_TABLE = @"0 	0			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
1 	1			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
2 	2			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
3 	3			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
4 	4			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
5 	5			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
6 	6			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
7 	7			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
8 	8			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
9 	9			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
10 	A	LF		✕	✕		✕	✕	✕	✕	✕	✕	✕
11 	B			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
12 	C			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
13 	D	CR		✕	✕		✕	✕	✕	✕	✕	✕	✕
14 	E			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
15 	F			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
16 	10			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
17 	11			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
18 	12			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
19 	13			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
20 	14			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
21 	15			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
22 	16			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
23 	17			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
24 	18			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
25 	19			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
26 	1A			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
27 	1B			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
28 	1C			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
29 	1D			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
30 	1E			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
31 	1F			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
32 	20	 	U+0020					✕			✕		
33 	21	!	U+0021					✕			✕		✕
34 	22	""	U+0022	✕				✕			✕		✕
//-- 2026/03/31 T.Mori DRARARA T.Mori RS10 既存不適合修正 DTMF CODEに”*” ”#”が入力出来ない
//35 	23	#	U+0023					✕			✕		✕
//++ 2026/03/31 T.Mori DRARARA T.Mori RS10 既存不適合修正 DTMF CODEに”*” ”#”が入力出来ない
35 	23	#	U+0023					✕			✕		
36 	24	$	U+0024					✕			✕		✕
37 	25	%	U+0025			✕		✕			✕		✕
38 	26	&	U+0026					✕			✕		✕
39 	27	'	U+0027					✕			✕		✕
40 	28	(	U+0028					✕			✕		✕
41 	29	)	U+0029					✕			✕		✕
//-- 2026/03/31 T.Mori DRARARA T.Mori RS10 既存不適合修正 DTMF CODEに”*” ”#”が入力出来ない
//42 	2A	*	U+002A	✕		✕		✕			✕		✕
//++ 2026/03/31 T.Mori DRARARA T.Mori RS10 既存不適合修正 DTMF CODEに”*” ”#”が入力出来ない
42 	2A	*	U+002A	✕		✕		✕			✕		
43 	2B	+	U+002B					✕			✕		✕
44 	2C	,	U+002C					✕			✕		✕
45 	2D	-	U+002D								✕		✕
46 	2E	.	U+002E					✕			✕		✕
47 	2F	/	U+002F	✕							✕		✕
48 	30	0	U+0030										
49 	31	1	U+0031										
50 	32	2	U+0032										
51 	33	3	U+0033										
52 	34	4	U+0034										
53 	35	5	U+0035										
54 	36	6	U+0036										
55 	37	7	U+0037										
56 	38	8	U+0038										
57 	39	9	U+0039										
58 	3A	:	U+003A	✕				✕			✕		✕
59 	3B	;	U+003B					✕			✕		✕
60 	3C	<	U+003C	✕		✕		✕			✕		✕
61 	3D	=	U+003D					✕			✕		✕
62 	3E	>	U+003E	✕		✕		✕			✕		✕
63 	3F	?	U+003F	✕				✕			✕		✕
64 	40	@	U+0040			✕		✕			✕		✕
65 	41	A	U+0041										
66 	42	B	U+0042										
67 	43	C	U+0043										
68 	44	D	U+0044										
69 	45	E	U+0045										✕
70 	46	F	U+0046										✕
71 	47	G	U+0047										✕
72 	48	H	U+0048										✕
73 	49	I	U+0049										✕
74 	4A	J	U+004A										✕
75 	4B	K	U+004B										✕
76 	4C	L	U+004C										✕
77 	4D	M	U+004D										✕
78 	4E	N	U+004E										✕
79 	4F	O	U+004F										✕
80 	50	P	U+0050										✕
81 	51	Q	U+0051										✕
82 	52	R	U+0052										✕
83 	53	S	U+0053										✕
84 	54	T	U+0054										✕
85 	55	U	U+0055										✕
86 	56	V	U+0056										✕
87 	57	W	U+0057										✕
88 	58	X	U+0058										✕
89 	59	Y	U+0059										✕
90 	5A	Z	U+005A										✕
91 	5B	[	U+005B			✕		✕			✕		✕
92 	5C	\	U+005C	✕		✕		✕			✕		✕
93 	5D	]	U+005D			✕		✕			✕		✕
94 	5E	^	U+005E			✕		✕			✕		✕
95 	5F	_	U+005F			✕		✕			✕		✕
96 	60	`	U+0060		✕	✕		✕			✕		✕
97 	61	a	U+0061		✕	✕		✕			✕		✕
98 	62	b	U+0062		✕	✕		✕			✕		✕
99 	63	c	U+0063		✕	✕		✕			✕		✕
100 	64	d	U+0064		✕	✕		✕			✕		✕
101 	65	e	U+0065		✕	✕		✕			✕		✕
102 	66	f	U+0066		✕	✕		✕			✕		✕
103 	67	g	U+0067		✕	✕		✕			✕		✕
104 	68	h	U+0068		✕	✕		✕			✕		✕
105 	69	i	U+0069		✕	✕		✕			✕		✕
106 	6A	j	U+006A		✕	✕		✕			✕		✕
107 	6B	k	U+006B		✕	✕		✕			✕		✕
108 	6C	l	U+006C		✕	✕		✕			✕		✕
109 	6D	m	U+006D		✕	✕		✕			✕		✕
110 	6E	n	U+006E		✕	✕		✕			✕		✕
111 	6F	o	U+006F		✕	✕		✕			✕		✕
112 	70	p	U+0070		✕	✕		✕			✕		✕
113 	71	q	U+0071		✕	✕		✕			✕		✕
114 	72	r	U+0072		✕	✕		✕			✕		✕
115 	73	s	U+0073		✕	✕		✕			✕		✕
116 	74	t	U+0074		✕	✕		✕			✕		✕
117 	75	u	U+0075		✕	✕		✕			✕		✕
118 	76	v	U+0076		✕	✕		✕			✕		✕
119 	77	w	U+0077		✕	✕		✕			✕		✕
120 	78	x	U+0078		✕	✕		✕			✕		✕
121 	79	y	U+0079		✕	✕		✕			✕		✕
122 	7A	z	U+007A		✕	✕		✕			✕		✕
123 	7B	{	U+007B		✕	✕		✕		✕	✕		✕
124 	7C	|	U+007C	✕	✕	✕		✕		✕	✕		✕
125 	7D	}	U+007D			✕		✕			✕		✕
126 	7E	~	U+007E		✕	✕	✕	✕		✕	✕		✕
127 	7F			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
128 	80	￡	U+FFE1	✕	✕		✕	✕	✕	✕	✕	✕	✕
129 	81		U+00B0	✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
130 	82			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
131 	83			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
132 	84			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
133 	85			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
134 	86			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
135 	87			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
136 	88			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
137 	89			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
138 	8A			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
139 	8B			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
140 	8C			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
141 	8D			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
142 	8E			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
143 	8F			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
144 	90			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
145 	91			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
146 	92			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
147 	93			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
148 	94			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
149 	95			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
150 	96			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
151 	97			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
152 	98			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
153 	99			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
154 	9A			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
155 	9B			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
156 	9C			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
157 	9D			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
158 	9E			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
159 	9F			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
160 	A0	￥		✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
161 	A1	｡	U+FF61	✕	✕	✕	✕			✕	✕	✕	✕
162 	A2	｢	U+FF62	✕	✕	✕	✕			✕	✕	✕	✕
163 	A3	｣	U+FF63	✕	✕	✕	✕			✕	✕	✕	✕
164 	A4	､	U+FF64	✕	✕	✕	✕			✕	✕	✕	✕
165 	A5	･	U+FF65	✕	✕	✕	✕			✕	✕	✕	✕
166 	A6	ｦ	U+FF66	✕	✕	✕	✕			✕	✕	✕	✕
167 	A7	ｧ	U+FF67	✕	✕	✕	✕			✕	✕	✕	✕
168 	A8	ｨ	U+FF68	✕	✕	✕	✕			✕	✕	✕	✕
169 	A9	ｩ	U+FF69	✕	✕	✕	✕			✕	✕	✕	✕
170 	AA	ｪ	U+FF6A	✕	✕	✕	✕			✕	✕	✕	✕
171 	AB	ｫ	U+FF6B	✕	✕	✕	✕			✕	✕	✕	✕
172 	AC	ｬ	U+FF6C	✕	✕	✕	✕			✕	✕	✕	✕
173 	AD	ｭ	U+FF6D	✕	✕	✕	✕			✕	✕	✕	✕
174 	AE	ｮ	U+FF6E	✕	✕	✕	✕			✕	✕	✕	✕
175 	AF	ｯ	U+FF6F	✕	✕	✕	✕			✕	✕	✕	✕
176 	B0	ｰ	U+FF70	✕	✕	✕	✕			✕	✕	✕	✕
177 	B1	ｱ	U+FF71	✕	✕	✕	✕			✕	✕	✕	✕
178 	B2	ｲ	U+FF72	✕	✕	✕	✕			✕	✕	✕	✕
179 	B3	ｳ	U+FF73	✕	✕	✕	✕			✕	✕	✕	✕
180 	B4	ｴ	U+FF74	✕	✕	✕	✕			✕	✕	✕	✕
181 	B5	ｵ	U+FF75	✕	✕	✕	✕			✕	✕	✕	✕
182 	B6	ｶ	U+FF76	✕	✕	✕	✕			✕	✕	✕	✕
183 	B7	ｷ	U+FF77	✕	✕	✕	✕			✕	✕	✕	✕
184 	B8	ｸ	U+FF78	✕	✕	✕	✕			✕	✕	✕	✕
185 	B9	ｹ	U+FF79	✕	✕	✕	✕			✕	✕	✕	✕
186 	BA	ｺ	U+FF7A	✕	✕	✕	✕			✕	✕	✕	✕
187 	BB	ｻ	U+FF7B	✕	✕	✕	✕			✕	✕	✕	✕
188 	BC	ｼ	U+FF7C	✕	✕	✕	✕			✕	✕	✕	✕
189 	BD	ｽ	U+FF7D	✕	✕	✕	✕			✕	✕	✕	✕
190 	BE	ｾ	U+FF7E	✕	✕	✕	✕			✕	✕	✕	✕
191 	BF	ｿ	U+FF7F	✕	✕	✕	✕			✕	✕	✕	✕
192 	C0	ﾀ	U+FF80	✕	✕	✕	✕			✕	✕	✕	✕
193 	C1	ﾁ	U+FF81	✕	✕	✕	✕			✕	✕	✕	✕
194 	C2	ﾂ	U+FF82	✕	✕	✕	✕			✕	✕	✕	✕
195 	C3	ﾃ	U+FF83	✕	✕	✕	✕			✕	✕	✕	✕
196 	C4	ﾄ	U+FF84	✕	✕	✕	✕			✕	✕	✕	✕
197 	C5	ﾅ	U+FF85	✕	✕	✕	✕			✕	✕	✕	✕
198 	C6	ﾆ	U+FF86	✕	✕	✕	✕			✕	✕	✕	✕
199 	C7	ﾇ	U+FF87	✕	✕	✕	✕			✕	✕	✕	✕
200 	C8	ﾈ	U+FF88	✕	✕	✕	✕			✕	✕	✕	✕
201 	C9	ﾉ	U+FF89	✕	✕	✕	✕			✕	✕	✕	✕
202 	CA	ﾊ	U+FF8A	✕	✕	✕	✕			✕	✕	✕	✕
203 	CB	ﾋ	U+FF8B	✕	✕	✕	✕			✕	✕	✕	✕
204 	CC	ﾌ	U+FF8C	✕	✕	✕	✕			✕	✕	✕	✕
205 	CD	ﾍ	U+FF8D	✕	✕	✕	✕			✕	✕	✕	✕
206 	CE	ﾎ	U+FF8E	✕	✕	✕	✕			✕	✕	✕	✕
207 	CF	ﾏ	U+FF8F	✕	✕	✕	✕			✕	✕	✕	✕
208 	D0	ﾐ	U+FF90	✕	✕	✕	✕			✕	✕	✕	✕
209 	D1	ﾑ	U+FF91	✕	✕	✕	✕			✕	✕	✕	✕
210 	D2	ﾒ	U+FF92	✕	✕	✕	✕			✕	✕	✕	✕
211 	D3	ﾓ	U+FF93	✕	✕	✕	✕			✕	✕	✕	✕
212 	D4	ﾔ	U+FF94	✕	✕	✕	✕			✕	✕	✕	✕
213 	D5	ﾕ	U+FF95	✕	✕	✕	✕			✕	✕	✕	✕
214 	D6	ﾖ	U+FF96	✕	✕	✕	✕			✕	✕	✕	✕
215 	D7	ﾗ	U+FF97	✕	✕	✕	✕			✕	✕	✕	✕
216 	D8	ﾘ	U+FF98	✕	✕	✕	✕			✕	✕	✕	✕
217 	D9	ﾙ	U+FF99	✕	✕	✕	✕			✕	✕	✕	✕
218 	DA	ﾚ	U+FF9A	✕	✕	✕	✕			✕	✕	✕	✕
219 	DB	ﾛ	U+FF9B	✕	✕	✕	✕			✕	✕	✕	✕
220 	DC	ﾜ	U+FF9C	✕	✕	✕	✕			✕	✕	✕	✕
221 	DD	ﾝ	U+FF9D	✕	✕	✕	✕			✕	✕	✕	✕
222 	DE	ﾞ	U+FF9E	✕	✕	✕	✕			✕	✕	✕	✕
223 	DF	ﾟ	U+FF9F	✕	✕	✕	✕			✕	✕	✕	✕
224 	E0	ヴ	U+30F4	✕	✕	✕	✕	✕		✕	✕	✕	✕
225 	E1	ガ	U+30AC	✕	✕	✕	✕	✕		✕	✕	✕	✕
226 	E2	ギ	U+30AE	✕	✕	✕	✕	✕		✕	✕	✕	✕
227 	E3	グ	U+30B0	✕	✕	✕	✕	✕		✕	✕	✕	✕
228 	E4	ゲ	U+30B2	✕	✕	✕	✕	✕		✕	✕	✕	✕
229 	E5	ゴ	U+30B4	✕	✕	✕	✕	✕		✕	✕	✕	✕
230 	E6	ザ	U+30B6	✕	✕	✕	✕	✕		✕	✕	✕	✕
231 	E7	ジ	U+30B8	✕	✕	✕	✕	✕		✕	✕	✕	✕
232 	E8	ズ	U+30BA	✕	✕	✕	✕	✕		✕	✕	✕	✕
233 	E9	ゼ	U+30BC	✕	✕	✕	✕	✕		✕	✕	✕	✕
234 	EA	ゾ	U+30BE	✕	✕	✕	✕	✕		✕	✕	✕	✕
235 	EB	ダ	U+30C0	✕	✕	✕	✕	✕		✕	✕	✕	✕
236 	EC	ヂ	U+30C2	✕	✕	✕	✕	✕		✕	✕	✕	✕
237 	ED	ヅ	U+30C5	✕	✕	✕	✕	✕		✕	✕	✕	✕
238 	EE	デ	U+30C7	✕	✕	✕	✕	✕		✕	✕	✕	✕
239 	EF	ド	U+30C9	✕	✕	✕	✕	✕		✕	✕	✕	✕
240 	F0	バ	U+30D0	✕	✕	✕	✕	✕		✕	✕	✕	✕
241 	F1	ビ	U+30D3	✕	✕	✕	✕	✕		✕	✕	✕	✕
242 	F2	ブ	U+30D6	✕	✕	✕	✕	✕		✕	✕	✕	✕
243 	F3	ベ	U+30D9	✕	✕	✕	✕	✕		✕	✕	✕	✕
244 	F4	ボ	U+30DC	✕	✕	✕	✕	✕		✕	✕	✕	✕
245 	F5	パ	U+30D1	✕	✕	✕	✕	✕		✕	✕	✕	✕
246 	F6	ピ	U+30D4	✕	✕	✕	✕	✕		✕	✕	✕	✕
247 	F7	プ	U+30D7	✕	✕	✕	✕	✕		✕	✕	✕	✕
248 	F8	ペ	U+30DA	✕	✕	✕	✕	✕		✕	✕	✕	✕
249 	F9	ポ	U+30DD	✕	✕	✕	✕	✕		✕	✕	✕	✕
250 	FA	 		✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
251 	FB	 		✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
252 	FC	 		✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
253 	FD			✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
254 	FE	""EOF""		✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
255 	FF	""カーソル""		✕	✕	✕	✕	✕	✕	✕	✕	✕	✕
";

        /// <summary>
        /// ENABLE_UNICODE_TABLEで定義された列番号
        /// </summary>
        private enum EnableUnicodeTableCol
        {
            /// <summary>
            /// Member order must match the tab-separated column order of ENABLE_UNICODE_TABLE,
            /// because each value is cast to int and used as a cell index. The member count, 14, is
            /// also the exact cell count a row needs in order to be read.
            /// </summary>
            文字Code_DEC,
            文字Code_HEX,
            キャラクタ,
            Unicode,
            ファイル名,
            CW_TEXT,
            RTTY_TEXT,
            PSK_TEXT,
            MY_CALL,
            WIRES_MESSAGE_TEXT, // ワイヤーズメッセージ
            APRS_TEXT,
            APRS_CALLSIGN, // APRSコールサイン
            APRS_STATUS_TEXT, // APRSステータス
            DTMF,
        }

        /// <summary>
        /// 文字コードをキー、有効/無効(16進表示、0x00-0xFF)を値に持つディクショナリ
        /// </summary>
        private const char ENABLE_UNICODE_TABLE_DELIMITER = '\t';
        /// <summary>
        /// A cell equal to this mark after trimming means the character is refused for that field;
        /// any other content, including an empty cell, means it is accepted.
        /// </summary>
        private const string ENABLE_UNICODE_TABLE_FALSE = "✕";
        /// <summary>
        /// Each dictionary is keyed by UTF-16 code value. A character with no parsed row has no
        /// entry, and txt_Base_KeyPress drops such characters just like the ones marked ✕.
        /// </summary>
        private static readonly Dictionary<int, bool> MY_CALL_TABLE = new Dictionary<int, bool>();
        private static readonly Dictionary<int, bool> WIRES_MESSAGE_TEXT_TABLE = new Dictionary<int, bool>();
        private static readonly Dictionary<int, bool> APRS_STATUS_TEXT_TABLE = new Dictionary<int, bool>();
        private static readonly Dictionary<int, bool> APRS_CALLSIGN_TABLE = new Dictionary<int, bool>();
        private static readonly Dictionary<int, bool> APRS_TEXT_TABLE = new Dictionary<int, bool>();
        private static readonly Dictionary<int, bool> DTMF_TABLE = new Dictionary<int, bool>();

        /// <summary>
        /// Runs once before the first use of the class; after it, the six dictionaries are only
        /// read.
        /// </summary>
        static KeyPressCancel()
        {
            // Every line of the verbatim string is a candidate row. Line endings are normalized to
            // LF so that splitting gives the same rows whether the source stores CRLF or LF.
            foreach (string row in ENABLE_UNICODE_TABLE.Replace("\r\n", "\n").Split('\n'))
            {
                string[] cols = row.Split(ENABLE_UNICODE_TABLE_DELIMITER);
                int unicode;
                // A row is used only when it has exactly 14 cells and its Unicode cell parses as
                // hex once "U+" is removed, e.g. "U+0041" gives 0x41 = 65. Rows with an empty
                // Unicode cell, such as codes 0–31, fail this test, as do lines without tabs, so
                // those characters get no entry.
                if (cols.Length == Enum.GetValues(typeof(EnableUnicodeTableCol)).Length && int.TryParse(cols[(int)EnableUnicodeTableCol.Unicode].Replace("U+", ""), System.Globalization.NumberStyles.HexNumber, null, out unicode))
                {
                    // Assignment overwrites, so when two rows carry the same code the later row
                    // decides. For 'a' (U+0061), the MY_CALL, APRS_CALLSIGN and DTMF cells hold ✕
                    // and become false, while the WIRES_MESSAGE_TEXT, APRS_TEXT and
                    // APRS_STATUS_TEXT cells are empty and become true. Two rows carry U+0023 '#';
                    // the second has an empty DTMF cell, so DTMF_TABLE[0x23] ends up true.
                    MY_CALL_TABLE[unicode] = (cols[(int)EnableUnicodeTableCol.MY_CALL].Trim() != ENABLE_UNICODE_TABLE_FALSE);
                    WIRES_MESSAGE_TEXT_TABLE[unicode] = (cols[(int)EnableUnicodeTableCol.WIRES_MESSAGE_TEXT].Trim() != ENABLE_UNICODE_TABLE_FALSE);
                    APRS_STATUS_TEXT_TABLE[unicode] = (cols[(int)EnableUnicodeTableCol.APRS_STATUS_TEXT].Trim() != ENABLE_UNICODE_TABLE_FALSE);
                    APRS_CALLSIGN_TABLE[unicode] = (cols[(int)EnableUnicodeTableCol.APRS_CALLSIGN].Trim() != ENABLE_UNICODE_TABLE_FALSE);
                    APRS_TEXT_TABLE[unicode] = (cols[(int)EnableUnicodeTableCol.APRS_TEXT].Trim() != ENABLE_UNICODE_TABLE_FALSE);
                    DTMF_TABLE[unicode] = (cols[(int)EnableUnicodeTableCol.DTMF].Trim() != ENABLE_UNICODE_TABLE_FALSE);
                }
            }
        }

        /// <summary>
        ///  テキストボックスの入力制限処理を行います
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_Freq_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            //数字と小数点を除き入力不可にする
            if (e.KeyChar < '0' || '9' < e.KeyChar)
            {
                // Inside this branch the key is outside '0'–'9', and only '.' and backspace escape
                // cancellation. So '5' and '.' reach the TextBox, while 'a' or '-' is cancelled.
                if (e.KeyChar != '.' && e.KeyChar != '\b')
                {
                    e.Handled = true;
                }
            }
        }

        //テキストボックスの入力制限処理を行います
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_Num_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            //数字キー以外は受け付けない
            //BackSpaceキー以外は受け付けない
            if (e.KeyChar < '0' || '9' < e.KeyChar)
            {
                // Only digits and backspace reach the TextBox; '.' is cancelled here, unlike in
                // txt_Freq_KeyPress.
                if (e.KeyChar != '\b')
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// ENABLE_UNICODE_TABLEに基づいて入力を制限する基本処理
        /// </summary>
        /// <param name="enableUnicodeTable"></param>
        /// <param name="caseUpper"></param>
        /// <param name="toHalfChar"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_Base_KeyPress(Dictionary<int, bool> enableUnicodeTable, bool caseUpper, bool toHalfChar, System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Backspace returns before Handled is set, so the TextBox performs the deletion
            // itself, with no table lookup or length check.
            if (e.KeyChar == '\b')
            {
                return;
            }
            // From here every key is cancelled, including accepted ones. Accepted characters are
            // written into the text below, so letting the default handling run as well would
            // insert them twice. If sender is not a TextBox, the key is simply swallowed.
            e.Handled = true;
            TextBox txt = sender as TextBox;
            if (txt == null) { return; }

            string chars = e.KeyChar.ToString();
            // With toHalfChar, the key is replaced by whatever string mojiConvert.CnvToHalfChar
            // returns. That string may hold more than one character, and each one is checked and
            // inserted in turn.
            if (toHalfChar) { chars = mojiConvert.CnvToHalfChar(chars[0]); }
            for (int idx = 0; idx < chars.Length; idx++)
            {
                // Stops once the text after replacing the selection with the characters still to
                // insert would exceed MaxLength, so a kana and its sound mark go in together or not
                // at all. Example: MaxLength 8, text length 8 with 2 selected and one character
                // gives 8 - 2 + 1 = 7, so the character is accepted.
                if (txt.Text.Length - txt.SelectionLength + chars.Length - idx > txt.MaxLength) { break; }

                char chr = chars[idx];
                // Case conversion happens before the lookup, so the table entry of the converted
                // character decides, not that of the typed one.
                if (caseUpper) { chr = mojiConvert.CnvToUppercase(chr); }
                // Characters with no entry or with a false entry are skipped without inserting
                // anything. A skipped character does not stop the later characters in the loop.
                int charCode = Convert.ToInt32(chr);
                bool isEnabled = false;
                if (enableUnicodeTable.TryGetValue(charCode, out isEnabled))
                {
                    if (isEnabled)
                    {
                        // The selection is removed and the character is inserted at its start,
                        // then the caret is placed right after it. Assigning Text resets the
                        // selection, so the next iteration sees SelectionLength 0 and inserts
                        // after the previous character.
                        int selectionStart = txt.SelectionStart;
                        txt.Text = txt.Text.Remove(selectionStart, txt.SelectionLength);
                        txt.Text = txt.Text.Insert(selectionStart, chr.ToString());
                        txt.SelectionStart = selectionStart + 1;
                    }
                }
            }
        }

        /// <summary>
        /// 自局呼出し名称テキストボックスの入力制限処理を行います
        /// 1文字ずつ登録する（1つでも無効な文字が含まれていたら登録しない）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_My_Call_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Applies upper-case and half-width conversion before checking the MY_CALL column. A
            // typed 'a' is therefore looked up under its converted form, because 'a' itself is
            // marked ✕ in that column.
            txt_Base_KeyPress(MY_CALL_TABLE, true, true, sender, e);
        }

        /// <summary>
        /// APRSコールサインの入力制限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_Aprs_CallSign_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Applies upper-case conversion without half-width conversion, then checks the
            // APRS_CALLSIGN column.
            txt_Base_KeyPress(APRS_CALLSIGN_TABLE, true, false, sender, e);
        }

        /// <summary>
        /// 通常のAPRSコールサインの入力制限に加え
        /// コールサインの「*」を入力可能にする。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_Aprs_CallSign_With_Asterisk_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // The base handler sets Handled for every key except backspace, whether it was
            // accepted or not. So the early return below only lets backspace through unchanged.
            txt_Aprs_CallSign_KeyPress(sender, e);
            // アスタリスクは不可なので通常の入力規制がされた後に入力を解除する
            if (!e.Handled) { return; }
            // '*' is marked ✕ in the APRS_CALLSIGN column, so the base handler inserted nothing.
            // Clearing Handled lets the TextBox insert it through its own handling, without the
            // upper-case step. If that cell were emptied, '*' would be inserted by both the base
            // handler and the TextBox.
            if (e.KeyChar == '*') { e.Handled = false; }
        }

        /// <summary>
        /// APRSﾃｷｽﾄのﾃｷｽﾄﾎﾞｯｸｽによるｷｰ入力を制限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_Aprs_Text_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // No conversion is applied, so lowercase letters such as 'a' stay as typed and are
            // accepted, because their APRS_TEXT cells are empty.
            txt_Base_KeyPress(APRS_TEXT_TABLE, false, false, sender, e);
        }

        /// <summary>
        /// "1～16 DTMFｺｰﾄﾞ"の入力制限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_Dtmf_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Applies upper-case conversion, then checks the DTMF column. 'A' and '#' have empty
            // DTMF cells and are accepted, while 'E' is marked ✕ and refused.
            txt_Base_KeyPress(DTMF_TABLE, true, false, sender, e);
        }

        /// <summary>
        /// e_APRSステータステキスト GridEditingControlShowingから移動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_Aprs_Status_Text_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // No conversion is applied; the key is checked against the APRS_STATUS_TEXT column as
            // typed.
            txt_Base_KeyPress(APRS_STATUS_TEXT_TABLE, false, false, sender, e);
        }

        /// <summary>
        ///  テキストボックスの入力制限 パスワード用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_PassWord_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // A key accepted by mojiConvert.IsPW skips the range test. Any other key must be a
            // lowercase 'a'–'d' or backspace, since the comparison uses lowercase codes.
            if (!mojiConvert.IsPW(e.KeyChar))
            {
                //A～D以外不可にする
                if (e.KeyChar < 'a' || 'd' < e.KeyChar)
                {
                    if (e.KeyChar != '\b')
                    {
                        // Returning here skips the upper-case conversion for cancelled keys.
                        // Accepted keys, including backspace, fall through and have KeyChar
                        // rewritten by CnvToUppercase before the TextBox inserts it.
                        e.Handled = true;
                        return;
                    }

                }
            }

            //小文字は大文字に変換します
            e.KeyChar = mojiConvert.CnvToUppercase(e.KeyChar);
        }

        /// <summary>
        /// APRSﾒｯｾｰｼﾞ転送テキストボックスのkeypress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_AprsMsgText_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Keys failing IsAprsMsgText are cancelled unless they are backspace. Accepted keys
            // are inserted as typed, with no case conversion.
            if (!mojiConvert.IsAprsMsgText(e.KeyChar) && (e.KeyChar != '\b'))
            {
                //アルファベットと数字と使えない特殊文字だけ入力出来るように条件追加
                e.Handled = true;
            }
        }

        /// <summary>
        /// APRSメッセージグループ変更ｷｰｲﾍﾞﾝﾄ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_AprsMsgGroup_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            //クエスチョンは入力不可にする
            if (e.KeyChar == '?')
            {
                // '?' is refused before IsAprsMsgGroup is consulted, so it stays blocked whatever
                // that predicate returns.
                e.Handled = true;
                return;
            }
            else if (!mojiConvert.IsAprsMsgGroup(e.KeyChar))
            {
                //A～Z以外不可にする //「：」は入力できる
                if (e.KeyChar < 'a' || 'z' < e.KeyChar)
                {
                    // Keys failing IsAprsMsgGroup survive only as lowercase 'a'–'z' or backspace,
                    // and every survivor goes through CnvToUppercase below.
                    if (e.KeyChar != '\b')
                    {
                        e.Handled = true;
                        return;
                    }

                }
            }
            //小文字は大文字に変換します
            e.KeyChar = mojiConvert.CnvToUppercase(e.KeyChar);
        }

        /// <summary>
        /// eｵﾄｸ?ｶﾞ?ﾒｯｾｰｼﾞ返信コールｻｲﾝのkeypress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_MsgReplyCallSign_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Follows the same pattern as the group handler, but IsAsciiCode is the first test and
            // '?' gets no special case.
            if (!mojiConvert.IsAsciiCode(e.KeyChar))
            {
                //A～Z以外不可にする //「？」は入力できる
                if (e.KeyChar < 'a' || 'z' < e.KeyChar)
                {
                    if (e.KeyChar != '\b')
                    {
                        e.Handled = true;
                        return;
                    }

                }
            }
            //小文字は大文字に変換します
            e.KeyChar = mojiConvert.CnvToUppercase(e.KeyChar);
        }

        /// <summary>
        /// txt_AprsMygroup_KeyPress
        /// A～Z、0～9、「*」「-」が入力可能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_GroupName_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Only IsGroupName and backspace decide; no case conversion is applied.
            if (!mojiConvert.IsGroupName(e.KeyChar) && (e.KeyChar != '\b'))
            {
                //アルファベットと数字と使えない特殊文字だけ入力出来るように条件追加
                e.Handled = true;
            }
        }

        /// <summary>
        /// txt_CamGroupMemberName_KeyPress
        /// A～Z、0～9、「space」入力可能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_CamGroupMemberName_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Accepts whatever IsAsciiCode accepts plus backspace, keeping the typed case.
            if (!mojiConvert.IsAsciiCode(e.KeyChar) && (e.KeyChar != '\b'))
            {
                //アルファベットと数字と使えない特殊文字だけ入力出来るように条件追加
                e.Handled = true;
            }
        }

        /// <summary>
        /// txt_CamChannelNumber_KeyPress
        /// A～Z、0～9、「space」入力可能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_CamChannelNumber_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Lowercase 'l' and 'u' are let through even when IsChannelNumber refuses them. They,
            // like every other accepted key, then pass through CnvToUppercase at the end.
            if (!mojiConvert.IsChannelNumber(e.KeyChar) && (e.KeyChar != 'l') && (e.KeyChar != 'u') && (e.KeyChar != '\b'))
            {
                //アルファベットと数字と使えない特殊文字だけ入力出来るように条件追加
                e.Handled = true;
                return;
            }
            e.KeyChar = mojiConvert.CnvToUppercase(e.KeyChar);
        }

        /// <summary>
        /// 挨拶文字入力時のKeyPress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_OpeningMessage_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // The direct cast throws InvalidCastException if this handler is attached to a control
            // that is not a TextBox.
            System.Windows.Forms.TextBox ctlTextBox = (TextBox)sender;
            // Byte counts use Shift_JIS, where ASCII and half-width katakana take one byte and
            // full-width characters take two. So 16 bytes hold 16 half-width or 8 full-width
            // characters.
            System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
            int allowedSize = 16;

            // Backspace is not checked and is left to the TextBox, so deleting is possible even
            // when the text is over the limit.
            if (e.KeyChar != '\b')
            {
                // The selection is replaced by the key, so only the text around it is counted.
                string text = ctlTextBox.Text.Remove(ctlTextBox.SelectionStart, ctlTextBox.SelectionLength);
                //濁点、半濁点が来たら1byte分加算する
                int dakutenCount = text.Length - text.Replace("ﾞ", "").Length
                                   + text.Length - text.Replace("ﾟ", "").Length;

                // A newly typed ﾞ or ﾟ raises the limit by one to match its own byte. It can
                // therefore be added to text already holding 16 bytes, because 16 + 1 > 16 + 1 is
                // false.
                if (e.KeyChar == 'ﾞ' || e.KeyChar == 'ﾟ')
                {
                    dakutenCount++;
                }

                // Compares the text without the selection plus the new key. Example: 16 bytes with
                // no marks and nothing selected plus 'A' is 17 > 16, so the key is rejected. With
                // one ﾞ in the text, the limit is 17 and the key is accepted.
                if (sjisEnc.GetByteCount(text) + sjisEnc.GetByteCount(e.KeyChar.ToString()) > (allowedSize + dakutenCount))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// メモリーバンク名入力時のKeyPress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_MemoryBankName_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Applies the same byte limit as txt_OpeningMessage_KeyPress. The sender must be a
            // DataGridViewTextBoxEditingControl, the text box a DataGridView shows while a cell is
            // edited, and any other sender makes the cast throw.
            System.Windows.Forms.DataGridViewTextBoxEditingControl ctlTextBox = (DataGridViewTextBoxEditingControl)sender;
            System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
            int allowedSize = 16;

            if (e.KeyChar != '\b')
            {
                // Only the text outside the selection is counted, since the key replaces the
                // selection. For example, 16 bytes with 4 selected leaves 12, so a full-width key
                // gives 12 + 2 = 14 and is accepted.
                string text = ctlTextBox.Text.Remove(ctlTextBox.SelectionStart, ctlTextBox.SelectionLength);
                //濁点、半濁点が来たら1byte分加算する
                int dakutenCount = text.Length - text.Replace("ﾞ", "").Length
                                   + text.Length - text.Replace("ﾟ", "").Length;

                if (e.KeyChar == 'ﾞ' || e.KeyChar == 'ﾟ')
                {
                    dakutenCount++;
                }

                // For a full-width key, 15 bytes without marks plus 2 bytes makes 17 > 16, so it
                // is refused. A one-byte key would make exactly 16 and pass.
                if (sjisEnc.GetByteCount(text) + sjisEnc.GetByteCount(e.KeyChar.ToString()) > (allowedSize + dakutenCount))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// メモリーネーム入力時のKeyPress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void txt_MemoryName_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Repeats the logic of txt_MemoryBankName_KeyPress line for line, with the same
            // 16-byte limit and sound-mark rule.
            System.Windows.Forms.DataGridViewTextBoxEditingControl ctlTextBox = (DataGridViewTextBoxEditingControl)sender;
            System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
            int allowedSize = 16;

            if (e.KeyChar != '\b')
            {
                // Marks are counted anywhere in the remaining text, not only next to the insertion
                // point. For example, text holding ﾞ twice raises the limit to 18.
                string text = ctlTextBox.Text.Remove(ctlTextBox.SelectionStart, ctlTextBox.SelectionLength);
                //濁点、半濁点が来たら1byte分加算する
                int dakutenCount = text.Length - text.Replace("ﾞ", "").Length
                                   + text.Length - text.Replace("ﾟ", "").Length;

                if (e.KeyChar == 'ﾞ' || e.KeyChar == 'ﾟ')
                {
                    dakutenCount++;
                }

                // Handled is only ever set to true here, never back to false, so a key cancelled
                // by another handler on the same event stays cancelled.
                if (sjisEnc.GetByteCount(text) + sjisEnc.GetByteCount(e.KeyChar.ToString()) > (allowedSize + dakutenCount))
                {
                    e.Handled = true;
                }
            }
        }
    }
}
