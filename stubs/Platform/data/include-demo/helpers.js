// helpers.js: shared helpers included before the mix script.
function ring(count, radius, height) {
    const items = [];
    for (let i = 0; i < count; i++) {
        const angle = (i / count) * Math.PI * 2;
        items.push(Primitive.cube()
            .setName("Ring" + i)
            .setPosition(Math.cos(angle) * radius, height, 5 + Math.sin(angle) * radius)
            .setScale(0.4, 0.4, 0.4));
    }
    return items;
}

const shade = (i, n) => Color.fromRGB(i / n, 1 - i / n, 0.5);
